/*
 * Row type for NormalText_Thi: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class NormalText_ThiRow : GoogleFuTextRow
	{
	}
}
