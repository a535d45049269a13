namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Spa.
	/// </summary>
	public class NormalText_Spa : GoogleFuTable<NormalText_SpaRow>
	{
	}
}
