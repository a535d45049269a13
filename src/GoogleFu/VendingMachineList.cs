namespace GoogleFu
{
	/// <summary>
	/// Goods of the vending machines.
	/// </summary>
	public class VendingMachineList : GoogleFuTable<VendingMachineListRow>
	{
	}
}
