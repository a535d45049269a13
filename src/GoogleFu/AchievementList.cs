namespace GoogleFu
{
	/// <summary>
	/// Achievements cleared by cutscene rows.
	/// </summary>
	public class AchievementList : GoogleFuTable<AchievementListRow>
	{
	}
}
