using System;

namespace GoogleFu
{
	[Serializable]
	public class CutsceneTextRow : IGoogleFuRow
	{
		public string _bgtexture;	// file under Coma/Texture/CutScene/
		public string _bgm;	// Sound/BGM clip name
		public string _soundeffect;	// Sound/FX clip name
		public string _nameid;	// CharNameText id
		public string _textid;
		public string _startconditionquest;
		public string _endconditionquest;
		public string _clearquest;
		public string _achievementid;
		public string _nexteventselectid;	// empty ends the cutscene
	}
}
