using UnityEngine;

/// <summary>
/// The application's settings (statics) and the kept object: it lives on "_DontDestroy" with the
/// other kept managers and keeps that object across scenes. The language and the clear count
/// persist in PlayerPrefs.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
	/// <summary>
	/// In this order: LocalizationManager and LocalizationDB index their lists by it.
	/// </summary>
	public enum E_Languege
	{
		English,
		Korean,
		Russian,
		French,
		Thailand,
		China,
		Japan,
		Turkey,
		Spain,
	}

	private const string languegeKey = "Languege";
	private const string gameClearCountKey = "GameClearCount";

	public static E_Languege forceLanguege = E_Languege.English;
	// The splash page shows only on the first title of a run.
	public static bool isFirstViewSiPage = true;
	public static bool isNotDeadMode = false;
	public static bool forceUnlimitRun = false;
	// Times the game was finished; from 1 on cutscenes can be skipped.
	public static int gameClearCount = 0;

	public string versionString = "1.0.0";

	/// <summary>
	/// Keeps the object, reads the saved options and makes the localization usable at once, since
	/// the scene's labels ask for it as they are enabled.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(transform.root.gameObject);

		forceLanguege = (E_Languege)PlayerPrefs.GetInt(languegeKey, (int)E_Languege.English);
		gameClearCount = PlayerPrefs.GetInt(gameClearCountKey, 0);

		GetComponent<LocalizationManager>().Init();
	}

	/// <summary>
	/// The language picked in the options, kept for the next start.
	/// </summary>
	public static void SetLanguege(E_Languege eLanguege)
	{
		forceLanguege = eLanguege;
		PlayerPrefs.SetInt(languegeKey, (int)eLanguege);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The game was finished once more (its last cutscene returned to the title).
	/// </summary>
	public static void AddGameClearCount()
	{
		gameClearCount++;
		PlayerPrefs.SetInt(gameClearCountKey, gameClearCount);
		PlayerPrefs.Save();
		Utility.Log("Game Clear Count : " + gameClearCount);
	}
}
