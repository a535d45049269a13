namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Chi.
	/// </summary>
	public class SystemText_Chi : GoogleFuTable<SystemText_ChiRow>
	{
	}
}
