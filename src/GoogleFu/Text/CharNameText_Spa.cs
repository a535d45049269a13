namespace GoogleFu
{
	/// <summary>
	/// Character names, language Spa.
	/// </summary>
	public class CharNameText_Spa : GoogleFuTable<CharNameText_SpaRow>
	{
	}
}
