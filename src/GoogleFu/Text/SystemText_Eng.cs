namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Eng.
	/// </summary>
	public class SystemText_Eng : GoogleFuTable<SystemText_EngRow>
	{
	}
}
