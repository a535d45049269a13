/*
 * Row type for QuestText_Rsn: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class QuestText_RsnRow : GoogleFuTextRow
	{
	}
}
