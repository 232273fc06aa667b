namespace TalreZa.Models
{
	/// <summary>
	/// The outcome of a drops entitlements update: a status and the entitlement ids it applies to.
	/// </summary>
	public class UpdateTwitchEntitlementData : TwitchResponse
	{
	}
}
