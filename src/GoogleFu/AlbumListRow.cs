using System;

namespace GoogleFu
{
	[Serializable]
	public class AlbumListRow : IGoogleFuRow
	{
		public string _achievementid;
		public string _texturename;	// file under Coma/Texture/AlbumUI/AlbumImage/
		public string _titleid;	// text id
	}
}
