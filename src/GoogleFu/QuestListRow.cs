/*
 * One QuestList row: clear goal, stage tag and result description ids, all strings.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class QuestListRow : IGoogleFuRow
	{
		public string _cleargoal;
		public string _stagetag;
		public string _destext;	// QuestText id
		public string _resultdestextdialogue;
		public string _resultdestextother;
	}
}
