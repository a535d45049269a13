using System;

namespace GoogleFu
{
	[Serializable]
	public class ItemDataRow : IGoogleFuRow
	{
		public string _itemnameid;	// text id of the name
		public string _descriptiontext1;	// text ids of the description lines
		public string _descriptiontext2;
		public string _descriptiontext3;	// line shown by the vending machine
		public int _instantuseable;	// above 0: can be used from the bag
		public int _removepossible;	// above 0: can be dropped
		public string _bagtab;	// "A" outer pocket, "B" inner pocket, "C" notes
		public string _type;	// "Coin", "Life", "Stamina", "Cure" or "Note_1".."Note_5" (last digit = note tab)
		public int _addvalue;	// effect amount; for the coin I_1 its value
	}
}
