// Stand-in for Unity's GUI and Screen (Unity does not run here): a button is "clicked" when the host clicked its label this frame.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			EngineLoop.GuiButtons.Add(text);
			return EngineLoop.clickedGuiLabel != null && EngineLoop.clickedGuiLabel == text;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}
}
