/*
 * Serializable VisionList row holding three string ids: _startquestid, _endquestid and _textid.
 */
using System;

namespace GoogleFu
{
	[Serializable]
	public class VisionListRow : IGoogleFuRow
	{
		public string _startquestid;
		public string _endquestid;
		public string _textid;
	}
}
