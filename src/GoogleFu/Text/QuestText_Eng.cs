namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Eng.
	/// </summary>
	public class QuestText_Eng : GoogleFuTable<QuestText_EngRow>
	{
	}
}
