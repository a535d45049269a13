namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Frn.
	/// </summary>
	public class QuestText_Frn : GoogleFuTable<QuestText_FrnRow>
	{
	}
}
