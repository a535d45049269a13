namespace GoogleFu
{
	/// <summary>
	/// Items; row order is the order of ItemManager.viewItemCount and of the note list.
	/// </summary>
	public class ItemData : GoogleFuTable<ItemDataRow>
	{
	}
}
