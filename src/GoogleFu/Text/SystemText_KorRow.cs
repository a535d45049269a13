/*
 * Row type for SystemText_Kor: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class SystemText_KorRow : GoogleFuTextRow
	{
	}
}
