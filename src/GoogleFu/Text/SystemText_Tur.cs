namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Tur.
	/// </summary>
	public class SystemText_Tur : GoogleFuTable<SystemText_TurRow>
	{
	}
}
