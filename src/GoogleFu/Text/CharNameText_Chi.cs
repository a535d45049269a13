namespace GoogleFu
{
	/// <summary>
	/// Character names, language Chi.
	/// </summary>
	public class CharNameText_Chi : GoogleFuTable<CharNameText_ChiRow>
	{
	}
}
