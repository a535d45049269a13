namespace GoogleFu
{
	/// <summary>
	/// Quest texts (ids with "Q_S_"), language Jpn.
	/// </summary>
	public class QuestText_Jpn : GoogleFuTable<QuestText_JpnRow>
	{
	}
}
