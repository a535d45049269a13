namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Tur.
	/// </summary>
	public class QuestText_Tur : GoogleFuTable<QuestText_TurRow>
	{
	}
}
