namespace GoogleFu
{
	/// <summary>
	/// Character names, language Frn.
	/// </summary>
	public class CharNameText_Frn : GoogleFuTable<CharNameText_FrnRow>
	{
	}
}
