using System;

namespace GoogleFu
{
	[Serializable]
	public class MiniMapListRow : IGoogleFuRow
	{
		public string _openquestids;	// comma lists paired by position
		public string _closequestids;
		public int _sortvalue;	// page order, 0 .. row count - 1
		public string _mapname;	// prefab under Prefab/UI/MiniMap/Scene/
		public string _usescenename;
	}
}
