namespace GoogleFu
{
	/// <summary>
	/// Character names, language Tur.
	/// </summary>
	public class CharNameText_Tur : GoogleFuTable<CharNameText_TurRow>
	{
	}
}
