using System;

namespace GoogleFu
{
	[Serializable]
	public class SaveEventListRow : IGoogleFuRow
	{
		public string _savetitlenameid;	// text id; one '/' splits the slot title into two lines
	}
}
