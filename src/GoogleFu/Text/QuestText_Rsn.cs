namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Rsn.
	/// </summary>
	public class QuestText_Rsn : GoogleFuTable<QuestText_RsnRow>
	{
	}
}
