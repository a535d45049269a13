namespace GoogleFu
{
	/// <summary>
	/// Character names, language Eng.
	/// </summary>
	public class CharNameText_Eng : GoogleFuTable<CharNameText_EngRow>
	{
	}
}
