/*
 * Row type of AchievementList; it is serializable and declares no fields.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class AchievementListRow : IGoogleFuRow
	{
	}
}
