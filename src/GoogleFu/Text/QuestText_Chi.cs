namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Chi.
	/// </summary>
	public class QuestText_Chi : GoogleFuTable<QuestText_ChiRow>
	{
	}
}
