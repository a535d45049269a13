namespace GoogleFu
{
	/// <summary>
	/// Minimap pages, open while a paired open quest is clear and its close quest is not.
	/// </summary>
	public class MiniMapList : GoogleFuTable<MiniMapListRow>
	{
	}
}
