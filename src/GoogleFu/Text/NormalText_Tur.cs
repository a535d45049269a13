namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Tur.
	/// </summary>
	public class NormalText_Tur : GoogleFuTable<NormalText_TurRow>
	{
	}
}
