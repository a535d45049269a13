/*
 * Row type for NormalText_Rsn: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class NormalText_RsnRow : GoogleFuTextRow
	{
	}
}
