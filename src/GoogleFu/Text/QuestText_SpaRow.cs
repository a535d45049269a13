/*
 * Row type for QuestText_Spa: serializable, adding no members to GoogleFuTextRow.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class QuestText_SpaRow : GoogleFuTextRow
	{
	}
}
