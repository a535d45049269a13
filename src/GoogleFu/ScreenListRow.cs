/*
 * Row type of ScreenList; it is serializable and declares no fields.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class ScreenListRow : IGoogleFuRow
	{
	}
}
