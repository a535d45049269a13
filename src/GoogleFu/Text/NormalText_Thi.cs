namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Thi.
	/// </summary>
	public class NormalText_Thi : GoogleFuTable<NormalText_ThiRow>
	{
	}
}
