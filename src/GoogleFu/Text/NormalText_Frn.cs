namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Frn.
	/// </summary>
	public class NormalText_Frn : GoogleFuTable<NormalText_FrnRow>
	{
	}
}
