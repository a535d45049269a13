namespace GoogleFu
{
	/// <summary>
	/// Normal texts (ids with "N_"), language Kor.
	/// </summary>
	public class NormalText_Kor : GoogleFuTable<NormalText_KorRow>
	{
	}
}
