/*
 * Row type for NormalText_Jpn: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class NormalText_JpnRow : GoogleFuTextRow
	{
	}
}
