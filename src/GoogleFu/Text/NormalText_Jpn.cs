namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Jpn.
	/// </summary>
	public class NormalText_Jpn : GoogleFuTable<NormalText_JpnRow>
	{
	}
}
