namespace GoogleFu
{
	/// <summary>
	/// Cutscene slides; each row names the next one in _nexteventselectid.
	/// </summary>
	public class CutsceneText : GoogleFuTable<CutsceneTextRow>
	{
	}
}
