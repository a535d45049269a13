using System;

namespace GoogleFu
{
	[Serializable]
	public class DialogueTextRow : IGoogleFuRow
	{
		public string _nameid;	// CharNameText id of the speaker; empty: no name
		public string _textid1;	// text ids of the two lines; empty: blank line
		public string _textid2;
		public bool _isselect;	// the two lines are a choice
		public string _selectnextid1;	// row shown after picking line 1 (empty: none)
		public string _selectnextid2;	// row shown after picking line 2 (empty: none)
		public bool _cancelpossible;	// the back key may end the conversation on this line
	}
}
