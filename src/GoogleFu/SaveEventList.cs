namespace GoogleFu
{
	/// <summary>
	/// Save points; the row id is the save point's clearQuestID.
	/// </summary>
	public class SaveEventList : GoogleFuTable<SaveEventListRow>
	{
	}
}
