namespace GoogleFu
{
	/// <summary>
	/// Hints shown by the vision key while the start quest is clear and the end quest is not.
	/// </summary>
	public class VisionList : GoogleFuTable<VisionListRow>
	{
	}
}
