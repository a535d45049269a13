using System;

namespace GoogleFu
{
	/// <summary>
	/// Row of the language tables: one text.
	/// </summary>
	[Serializable]
	public class GoogleFuTextRow : IGoogleFuRow
	{
		public string _text;
	}
}
