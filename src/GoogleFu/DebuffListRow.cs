using System;

namespace GoogleFu
{
	[Serializable]
	public class DebuffListRow : IGoogleFuRow
	{
		public string _debufftype;	// Debuff.E_Debuff name
		public bool _overlapuse;	// adding it again restarts it
		public string _etceffecttype;	// "StaminaNotDecrease", "MaxLifeMinus", "NotRun" or "None"
		public string _endtype;	// "Count", "Time" or "None"
		public int _repeatcount;
		public float _durationtime;	// seconds between ticks
		public string _addtype;	// "Hp", "Stamina" or "None"
		public int _addvalue;
		public bool _autoend;	// the icon fades over the whole duration
		public string _nametextid;
		public string _destextid;
	}
}
