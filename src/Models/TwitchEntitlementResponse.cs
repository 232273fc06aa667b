/*
 * Wraps a page of entitlements with an untyped pagination value.
 */
using System.Collections.Generic;

namespace TalreZa.Models
{
	public class TwitchEntitlementResponse
	{
		public IList<TwitchEntitlement> data { get; set; }

		public object pagination { get; set; }
	}
}
