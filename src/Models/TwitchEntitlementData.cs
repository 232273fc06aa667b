namespace TalreZa.Models
{
	/// <summary>
	/// A drops entitlement as the Twitch API returns it.
	/// </summary>
	public class TwitchEntitlementData : TwitchEntitlement
	{
	}
}
