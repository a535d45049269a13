/*
 * Row type for CharNameText_Rsn: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class CharNameText_RsnRow : GoogleFuTextRow
	{
	}
}
