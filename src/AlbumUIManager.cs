using UnityEngine;
using System.Collections.Generic;
using GoogleFu;

/// <summary>
/// The album window: one picture at a time of the AlbumList rows whose achievement is cleared, with
/// its title. Left/Right browse; back closes the window and calls the end event. With nothing
/// cleared it shows the empty-album text.
/// </summary>
public class AlbumUIManager : UiBase
{
	private const string albumImagePath = "Coma/Texture/AlbumUI/AlbumImage/";

	[SerializeField]
	private UITexture albumTexture;
	[SerializeField]
	private UILabel titleLabel;
	/// <summary>
	/// Shown only when no picture is cleared (its LocalizationLabel holds the text).
	/// </summary>
	[SerializeField]
	private GameObject goEmptyText;
	[SerializeField]
	private GameObject goLeftArrow;
	[SerializeField]
	private GameObject goRightArrow;

	private List<AlbumListRow> clearRowList = new List<AlbumListRow>();
	private int currentPage;
	private bool isKeyUpdateOn = false;

	private Utility.EventFunc eventFunc = null;

	public override void Show()
	{
		clearRowList.Clear();
		AlbumList albumList = DBRoader.Instance.GetAlbumListDB();
		if (albumList != null)
		{
			for (int i = 0; i < albumList.Rows.Count; i++)
			{
				if (AchievementManager.Instance.IsClear(albumList.Rows[i]._achievementid))
				{
					clearRowList.Add(albumList.Rows[i]);
				}
			}
		}

		currentPage = 0;
		ShowPage();
		isKeyUpdateOn = true;
	}

	public override void Hide()
	{
		eventFunc = null;
		Destroy(gameObject);
	}

	public void SetEndEvent(Utility.EventFunc eventFunc)
	{
		this.eventFunc = eventFunc;
	}

	private void Update()
	{
		if (isKeyUpdateOn == false)
		{
			return;
		}

		if (SettingManager.PlayerInstance().OnEventBackKey())
		{
			OnQuit();
			return;
		}

		if (SettingManager.PlayerInstance().OnLeftKey())
		{
			LeftPage();
		}
		else if (SettingManager.PlayerInstance().OnRightKey())
		{
			RightPage();
		}
	}

	private void LeftPage()
	{
		if (currentPage <= 0)
		{
			return;
		}
		currentPage--;
		ShowPage();
		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);
	}

	private void RightPage()
	{
		if (currentPage >= clearRowList.Count - 1)
		{
			return;
		}
		currentPage++;
		ShowPage();
		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);
	}

	private void ShowPage()
	{
		bool isEmpty = clearRowList.Count == 0;
		goEmptyText.SetActive(isEmpty);
		albumTexture.gameObject.SetActive(isEmpty == false);
		goLeftArrow.SetActive(isEmpty == false && currentPage > 0);
		goRightArrow.SetActive(isEmpty == false && currentPage < clearRowList.Count - 1);

		if (isEmpty)
		{
			titleLabel.text = string.Empty;
			return;
		}

		AlbumListRow row = clearRowList[currentPage];
		albumTexture.mainTexture = Resources.Load(albumImagePath + row._texturename, typeof(Texture2D)) as Texture2D;
		titleLabel.text = DBRoader.Instance.GetText(row._titleid);
	}

	private void OnQuit()
	{
		// The callback runs before Hide, because Hide clears it.
		if (eventFunc != null)
		{
			eventFunc();
		}
		Hide();
	}
}
