namespace GoogleFu
{
	/// <summary>
	/// Shows or hides EventNavigators (by activeEventId) from quest and item state.
	/// </summary>
	public class ActiveEvent : GoogleFuTable<ActiveEventRow>
	{
	}
}
