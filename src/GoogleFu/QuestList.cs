namespace GoogleFu
{
	/// <summary>
	/// Quests of the game; QuestManager builds its quest list from rowNames.
	/// </summary>
	public class QuestList : GoogleFuTable<QuestListRow>
	{
	}
}
