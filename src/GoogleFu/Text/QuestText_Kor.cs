namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Kor.
	/// </summary>
	public class QuestText_Kor : GoogleFuTable<QuestText_KorRow>
	{
	}
}
