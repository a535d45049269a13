namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Rsn.
	/// </summary>
	public class NormalText_Rsn : GoogleFuTable<NormalText_RsnRow>
	{
	}
}
