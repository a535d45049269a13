namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Thi.
	/// </summary>
	public class SystemText_Thi : GoogleFuTable<SystemText_ThiRow>
	{
	}
}
