/*
 * One ActiveEvent row: default visibility plus paired quest and item conditions, all kept as raw
 * strings.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class ActiveEventRow : IGoogleFuRow
	{
		public string _defaultactive;	// "1" shown
		public string _questid;	// comma lists paired by position
		public string _questvalue;
		public string _questresult;
		public string _itemid;
		public string _itemvalue;
		public string _itemresult;
	}
}
