namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Chi.
	/// </summary>
	public class NormalText_Chi : GoogleFuTable<NormalText_ChiRow>
	{
	}
}
