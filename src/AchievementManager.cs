using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the cleared achievement ids (kept across scenes). They persist in PlayerPrefs
/// "Achievement" as a comma list; the album and the title background read them.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	private const string achievementKey = "Achievement";

	private List<string> clearList = new List<string>();

	static AchievementManager instance_;
	public static AchievementManager Instance
	{
		get { return instance_; }
	}

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<AchievementManager>();
	}

	void Awake()
	{
		Init();
	}

	/// <summary>
	/// Reads the cleared ids back from PlayerPrefs.
	/// </summary>
	public void Init()
	{
		Load(gameObject);

		clearList.Clear();
		string saved = PlayerPrefs.GetString(achievementKey, string.Empty);
		foreach (string id in saved.Split(','))
		{
			if (string.IsNullOrEmpty(id) == false)
			{
				clearList.Add(id);
			}
		}
	}

	/// <summary>
	/// Marks the achievement cleared and saves the list. An empty id (a cutscene row without an
	/// achievement) or one already cleared changes nothing.
	/// </summary>
	public void AddClear(string achievementId)
	{
		if (string.IsNullOrEmpty(achievementId))
		{
			return;
		}

		if (clearList.Contains(achievementId))
		{
			return;
		}

		clearList.Add(achievementId);
		PlayerPrefs.SetString(achievementKey, string.Join(",", clearList.ToArray()));
		PlayerPrefs.Save();

		Utility.Log("Achievement Clear : " + achievementId);
	}

	public bool IsClear(string achievementId)
	{
		if (string.IsNullOrEmpty(achievementId))
		{
			return false;
		}

		return clearList.Contains(achievementId);
	}
}
