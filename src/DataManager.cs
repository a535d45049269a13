using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Save slots (kept across scenes): 4 slots, one XML file each, "SaveData<slot>.xml" under
/// Application.persistentDataPath. A load keeps the slot's data until the saved level has loaded;
/// SceneManagerComa's level init then applies it. Also picks the title background.
/// </summary>
public class DataManager : MonoBehaviour
{
	private const string saveFileFormat = "SaveData{0}.xml";

	/// <summary>
	/// Everything one slot holds. Public fields only, for XmlSerializer.
	/// </summary>
	[Serializable]
	public class InGameSaveData
	{
		public bool isEmptyData = true;
		public DateTime saveDateTime;
		// SceneManagerComa.E_SCENE_LEVEL as int
		public int eSceneLevel;
		// SaveEventList row of the save point (its title is the slot title)
		public string saveEventId = string.Empty;
		public List<Quest> questList = new List<Quest>();
		// id and count of each bag entry
		public List<Item> itemList = new List<Item>();
		public Status playerStatus = new Status();
		public List<Debuff.E_Debuff> debuffList = new List<Debuff.E_Debuff>();
		public float playerPositionX;
		public float playerPositionY;
		public float playerPositionZ;
	}

	// The slot being loaded, applied by the level init.
	private InGameSaveData loadData;
	private string mainPageBgName = string.Empty;

	static DataManager instance_;
	public static DataManager Instance
	{
		get { return instance_; }
	}

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<DataManager>();
	}

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		Load(gameObject);
		loadData = null;
	}

	private string GetSaveFilePath(int slot)
	{
		return Path.Combine(Application.persistentDataPath, string.Format(saveFileFormat, slot));
	}

	/// <summary>
	/// Writes the running game into the slot: date, level, save point, quests, bag, the player's
	/// status, debuffs and position.
	/// </summary>
	public void Save(int slot, string saveEventId)
	{
		MoveChar player = MoveChar.FindPlayer();

		InGameSaveData data = new InGameSaveData();
		data.isEmptyData = false;
		data.saveDateTime = DateTime.Now;
		data.eSceneLevel = (int)SceneManagerComa.Instance.GetCurrentLevel();
		data.saveEventId = saveEventId;
		data.questList = QuestManager.Instance.GetList();
		data.itemList = ItemManager.Instance.GetList();
		data.playerStatus = player.GetComponent<CharStatus>().GetStatus();
		data.debuffList = StatusManager.Instance.GetPlayerDebuffEnumList();
		data.playerPositionX = player.transform.position.x;
		data.playerPositionY = player.transform.position.y;
		data.playerPositionZ = player.transform.position.z;

		string path = GetSaveFilePath(slot);
		XmlSerializer serializer = new XmlSerializer(typeof(InGameSaveData));
		using (StreamWriter writer = new StreamWriter(path))
		{
			serializer.Serialize(writer, data);
		}

		Utility.Log("Save Data : slot " + slot + " " + path);
	}

	/// <summary>
	/// The slot's data; isEmptyData is true when nothing was saved in it.
	/// </summary>
	public InGameSaveData GetLoadData(int slot)
	{
		string path = GetSaveFilePath(slot);
		if (File.Exists(path) == false)
		{
			return new InGameSaveData();
		}

		XmlSerializer serializer = new XmlSerializer(typeof(InGameSaveData));
		using (StreamReader reader = new StreamReader(path))
		{
			return (InGameSaveData)serializer.Deserialize(reader);
		}
	}

	/// <summary>
	/// Keeps the slot's data and loads its level; the level init applies the data.
	/// </summary>
	public void Load(int slot)
	{
		InGameSaveData data = GetLoadData(slot);
		if (data.isEmptyData)
		{
			Utility.LogWarning("Load Data Empty : slot " + slot);
			return;
		}

		Utility.Log("Load Data : slot " + slot);
		loadData = data;
		SceneManagerComa.Instance.SceneMove(0f, true, true, (SceneManagerComa.E_SCENE_LEVEL)data.eSceneLevel, SceneManagerComa.E_TARGET_POSITION.NONE, 0f);
	}

	public bool IsLoadDataWaiting()
	{
		return loadData != null;
	}

	/// <summary>
	/// Drops a load that was asked for (a new game starts fresh).
	/// </summary>
	public void ClearLoadData()
	{
		loadData = null;
	}

	/// <summary>
	/// Called by the level init after the managers' Init: puts the kept slot's quests, bag, status,
	/// debuffs and position back on the new level, then forgets it.
	/// </summary>
	public void ApplyLoadData(MoveChar player)
	{
		InGameSaveData data = loadData;
		loadData = null;

		QuestManager.Instance.SetList(data.questList);
		ItemManager.Instance.SetList(data.itemList);
		StatusManager.Instance.SetPlayer(player.gameObject, data.playerStatus);
		StatusManager.Instance.SetPlayerDebuffEnumList(data.debuffList);
		// The status Init reset the low-stamina sound flags; this starts them again if needed.
		player.GetComponent<CharStatus>().ResetStaminaState();
		player.transform.position = new Vector3(data.playerPositionX, data.playerPositionY, data.playerPositionZ);

		Utility.Log("Load Data Applied : " + (SceneManagerComa.E_SCENE_LEVEL)data.eSceneLevel);
	}

	/// <summary>
	/// Picks the title background: the last album image whose achievement is cleared, or the
	/// first album image when none is.
	/// </summary>
	public void SettingFirstChangeBg()
	{
		mainPageBgName = string.Empty;

		GoogleFu.AlbumList albumList = DBRoader.Instance.GetAlbumListDB();
		if (albumList.Rows.Count == 0)
		{
			return;
		}

		mainPageBgName = albumList.Rows[0]._texturename;
		for (int i = 0; i < albumList.Rows.Count; i++)
		{
			if (AchievementManager.Instance.IsClear(albumList.Rows[i]._achievementid))
			{
				mainPageBgName = albumList.Rows[i]._texturename;
			}
		}
	}

	public string GetMainPageBgName()
	{
		return mainPageBgName;
	}
}
