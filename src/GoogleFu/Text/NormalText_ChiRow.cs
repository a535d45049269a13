/*
 * Row type for NormalText_Chi: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class NormalText_ChiRow : GoogleFuTextRow
	{
	}
}
