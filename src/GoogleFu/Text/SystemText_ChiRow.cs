/*
 * Row type for SystemText_Chi: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class SystemText_ChiRow : GoogleFuTextRow
	{
	}
}
