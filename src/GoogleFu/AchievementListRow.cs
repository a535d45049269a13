using System;

namespace GoogleFu
{
	[Serializable]
	public class AchievementListRow : IGoogleFuRow
	{
		public string _nameid;	// text id
	}
}
