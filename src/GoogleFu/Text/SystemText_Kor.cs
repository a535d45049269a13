namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Kor.
	/// </summary>
	public class SystemText_Kor : GoogleFuTable<SystemText_KorRow>
	{
	}
}
