namespace GoogleFu
{
	/// <summary>
	/// Conversation lines shown by uiDialogue. rowIds lists the row ids in row order.
	/// </summary>
	public class DialogueText : GoogleFuTable<DialogueTextRow>
	{
		public enum rowIds
		{
			D_1,
			D_2,
			D_3,
			D_4,
			D_5,
		}

		public DialogueTextRow GetRow(rowIds rowId)
		{
			return Rows[(int)rowId];
		}
	}
}
