namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Thi.
	/// </summary>
	public class QuestText_Thi : GoogleFuTable<QuestText_ThiRow>
	{
	}
}
