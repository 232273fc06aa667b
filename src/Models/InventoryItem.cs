namespace TalreZa.Models
{
	/// <summary>
	/// An item of the player's inventory, as the sync returns it.
	/// </summary>
	public class InventoryItem<TInfo> : SyncItem<TInfo>
	{
	}
}
