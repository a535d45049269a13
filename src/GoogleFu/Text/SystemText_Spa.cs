namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Spa.
	/// </summary>
	public class SystemText_Spa : GoogleFuTable<SystemText_SpaRow>
	{
	}
}
