/*
 * Row type for CharNameText_Kor: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class CharNameText_KorRow : GoogleFuTextRow
	{
	}
}
