namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Eng.
	/// </summary>
	public class NormalText_Eng : GoogleFuTable<NormalText_EngRow>
	{
	}
}
