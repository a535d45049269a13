using System;

namespace GoogleFu
{
	[Serializable]
	public class VendingMachineListRow : IGoogleFuRow
	{
		public string _itemid;
		public int _price;	// in won, a multiple of the coin value
		public string _vendingtype;	// "A" or "B"
	}
}
