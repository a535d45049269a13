namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Frn.
	/// </summary>
	public class SystemText_Frn : GoogleFuTable<SystemText_FrnRow>
	{
	}
}
