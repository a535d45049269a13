namespace GoogleFu
{
	/// <summary>
	/// Character names, language Rsn.
	/// </summary>
	public class CharNameText_Rsn : GoogleFuTable<CharNameText_RsnRow>
	{
	}
}
