namespace GoogleFu
{
	/// <summary>
	/// System texts (all other ids), language Rsn.
	/// </summary>
	public class SystemText_Rsn : GoogleFuTable<SystemText_RsnRow>
	{
	}
}
