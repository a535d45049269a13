namespace GoogleFu
{
	/// <summary>
	/// Character names, language Kor.
	/// </summary>
	public class CharNameText_Kor : GoogleFuTable<CharNameText_KorRow>
	{
	}
}
