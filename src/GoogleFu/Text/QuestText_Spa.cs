namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Spa.
	/// </summary>
	public class QuestText_Spa : GoogleFuTable<QuestText_SpaRow>
	{
	}
}
