// Example host (Unity's part, not game code): the title scene "TITLE", built in code as Unity would load it.
using UnityEngine;

/// <summary>
/// The title: splash page, "press a key" page and the main menu (ArrowSelecter with its five arrows
/// and buttons New, Load, Album, Option, Exit, the keyboard handler, the version label), and a
/// UiManager whose etcUIRoot takes the load, album and option windows.
/// </summary>
public static class TitleScene
{
	public const string SceneName = "TITLE";

	// Menu order of ArrowSelecter.goButtons: New, Load, Album, Option, Exit.
	private static readonly string[] menuNames = new string[] { "New", "Load", "Album", "Option", "Exit" };
	private static readonly string[] menuTextIds = new string[] { "S_UI_1", "S_UI_2", "S_UI_3", "S_UI_4", "S_UI_5" };
	private static readonly string[] arrowFieldNames = new string[] { "New_Arrow", "Load_Arrow", "Ach_Arrow", "Option_Arrow", "Exit_Arrow" };

	public static void Build()
	{
		SceneParts.EnsureDontDestroy();

		// UI far from the world, at scale 1.
		GameObject uiRoot = SceneParts.Make("UIRoot", null, new Vector3(0f, 5000f, 0f));
		GameObject etcUiRoot = SceneParts.Make("EtcUI", uiRoot);
		// NGUI's camera: a dragged option handle reads the pointer through it.
		SceneParts.Make("UICamera", uiRoot).AddComponent<Camera>();

		GameObject goUiManager = SceneParts.Make("UiManager", null);
		SceneParts.Add<UiManager>(goUiManager, "etcUIRoot", etcUiRoot.transform);

		GameObject title = SceneParts.Make("Title", uiRoot);
		ArrowSelecter arrowSelecter = title.AddComponent<ArrowSelecter>();
		title.AddComponent<MainPageKeyBoardHandler>();

		// Splash page: its AnimatedAlpha fades the logo in and out.
		GameObject siPage = SceneParts.Make("SiPage", title);
		siPage.AddComponent<AnimatedAlpha>();
		SceneParts.Sprite(SceneParts.Make("Logo", siPage), "si_logo");

		// "Press E" page.
		GameObject enterPage = SceneParts.Make("EnterPage", title);
		SceneParts.Label(enterPage, "PressLabel", new Vector3(0f, -200f, 0f), "S_UI_6", 32f, 28f);

		// Main page: background, version, buttons and their arrows.
		GameObject mainPage = SceneParts.Make("MainPage", title);
		GameObject background = SceneParts.Make("Background", mainPage, new Vector3(0f, 0f, 10f));
		UITexture backgroundTexture = background.AddComponent<UITexture>();
		UILabel versionLabel = SceneParts.Label(mainPage, "VersionLabel", new Vector3(560f, -330f, 0f), null);

		GameObject buttonRoot = SceneParts.Make("Buttons", mainPage, new Vector3(0f, -60f, 0f));
		GameObject arrowRoot = SceneParts.Make("Arrows", mainPage, new Vector3(0f, -60f, 0f));
		GameObject[] buttons = new GameObject[menuNames.Length];

		for (int i = 0; i < menuNames.Length; ++i)
		{
			Vector3 position = new Vector3(0f, -60f * i, 0f);

			GameObject arrow = SceneParts.Make(menuNames[i] + "Arrow", arrowRoot, position + new Vector3(-140f, 0f, 0f));
			SceneParts.Sprite(arrow, "arrow");

			// A mouse over the button highlights it, a click selects it.
			GameObject button = SceneParts.Make(menuNames[i] + "Button", buttonRoot, position);
			SceneParts.Sprite(button, "btn_menu");
			SceneParts.Box(button, new Vector3(200f, 50f, 1f), false);
			SceneParts.Add<MainPageMouseHander>(button, "arrowObject", arrow, "arrowManager", title);
			SceneParts.Add<UIButtonMessage>(button, "target", button, "functionName", "onMouseOver", "trigger", UIButtonMessage.Trigger.OnMouseOver);
			SceneParts.Add<UIButtonMessage>(button, "target", button, "functionName", "onMouseOut", "trigger", UIButtonMessage.Trigger.OnMouseOut);
			SceneParts.Add<UIButtonMessage>(button, "target", button, "functionName", "onMouseClicked", "trigger", UIButtonMessage.Trigger.OnClick);
			SceneParts.Label(button, "Label", Vector3.zero, menuTextIds[i], 30f, 26f);

			buttons[i] = button;
			SceneParts.Set(arrowSelecter, arrowFieldNames[i], arrow);
		}

		SceneParts.Set(arrowSelecter,
			"goButtonRoot", buttonRoot,
			"goButtons", buttons,
			"goSelectedRoot", arrowRoot,
			"goMainUi", mainPage,
			"goSiPageUi", siPage,
			"goEnterUi", enterPage,
			"uiTextureBG", backgroundTexture,
			"versionLabel", versionLabel);
	}
}
