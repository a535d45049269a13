namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Jpn.
	/// </summary>
	public class SystemText_Jpn : GoogleFuTable<SystemText_JpnRow>
	{
	}
}
