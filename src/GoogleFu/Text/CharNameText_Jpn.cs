namespace GoogleFu
{
	/// <summary>
	/// Character names, language Jpn.
	/// </summary>
	public class CharNameText_Jpn : GoogleFuTable<CharNameText_JpnRow>
	{
	}
}
