namespace GoogleFu
{
	/// <summary>
	/// Character names, language Thi.
	/// </summary>
	public class CharNameText_Thi : GoogleFuTable<CharNameText_ThiRow>
	{
	}
}
