/*
 * Displays a cutscene row by row: first the background texture with its music and sound, then the
 * speaker name and text. CheckNextAction loads the row for currentCutSceneId and checks its quest
 * conditions; ShowTexture and ShowText read that loaded row, so they need a prior true result.
 * CompleteAction clears the row's quest, records its achievement and moves currentCutSceneId to
 * the next row, which the next CheckNextAction call picks up. The skip key counts only after the
 * game has been cleared at least once.
 */
using UnityEngine;

public class uiCutSceneDialogue : MonoBehaviour
{
    public UITexture cutSceneTexture;
    public MeshRenderer meshRenderFadeInOut = null;
    Material maFadeInOut = null;

    public UITexture bgText;
    public UILabel nameLabel;
    public UILabel textLabel;

    public GameObject nextTextArrow = null;

    [SerializeField]
    GameObject goSkipBtn;

    /// <summary>
    /// Set by CheckNextAction and cleared by Hide; ShowTexture, ShowText and CompleteAction all
    /// read it.
    /// </summary>
    GoogleFu.CutsceneTextRow currentCutSceneRow = null;
    string currentCutSceneId = string.Empty;
    bool isViewGameEnding = false;

    /// <summary>
    /// Clears the text box and hides the next arrow; the skip button appears only when
    /// gameClearCount is above zero.
    /// </summary>
    public void ShowInit()
    {
        nameLabel.text = string.Empty;
        textLabel.text = string.Empty;
        bgText.gameObject.SetActive(false);
        nextTextArrow.SetActive(false);

		isViewGameEnding = ApplicationManager.gameClearCount > 0 ? true : false;
		goSkipBtn.SetActive(isViewGameEnding);
    }

	public bool InputSkipBtn()
	{
		if(!isViewGameEnding)
		{
			return false;
		}

		return SettingManager.PlayerInstance().OnSkipKey();
	}

    /// <summary>
    /// The fade material is taken from the renderer on the first call that has one and is reused
    /// afterwards.
    /// </summary>
    public void Init(string cutSceneID)
    {
        ShowInit();
        currentCutSceneId = cutSceneID;
        if (maFadeInOut == null && meshRenderFadeInOut != null)
        {
            meshRenderFadeInOut.gameObject.SetActive(true);
            maFadeInOut = meshRenderFadeInOut.material;
        }
        // Fully opaque black; without a fade renderer FadeInOutAlpha only logs.
        FadeInOutAlpha(255);
    }

    /// <summary>
    /// Maps 0 to 255 onto the alpha of black: 255 gives 1 (fully opaque) and 51 gives 0.2.
    /// </summary>
    public void FadeInOutAlpha(int alpha)
    {
        if (maFadeInOut == null)
        {
            Utility.LogError("Not Found maFadeInOut");
            return;
        }

        float realAlpha = (1f / 255f) * alpha;
        maFadeInOut.color = new Color(0f, 0f, 0f, realAlpha);
    }

    public void ShowTexture()
    {
        string textureName = currentCutSceneRow._bgtexture;

        string loadPath = string.Format("Coma/Texture/CutScene/{0}", textureName);
        Texture2D texture = (Texture2D)Resources.Load(loadPath, typeof(Texture2D));
        if (texture != null)
        {
            Utility.Log("loadPath : " + loadPath + " Load : Success");
        }
        else
        {
            Utility.LogError("loadPath : " + loadPath + " Load : Fail");
        }

        cutSceneTexture.mainTexture = texture;

        string strBgm = currentCutSceneRow._bgm;
        string strSoundEffect = currentCutSceneRow._soundeffect;

        if (!string.IsNullOrEmpty(strBgm))
            AudioManager.Instance.Play2dBGM(strBgm);

        if(!string.IsNullOrEmpty(strSoundEffect))
            AudioManager.Instance.Play2dEffect(strSoundEffect);

        gameObject.SetActive(true);
    }

    public void ShowText()
    {
        bgText.gameObject.SetActive(true);
        nameLabel.text = DBRoader.Instance.GetCharName(currentCutSceneRow._nameid);
        textLabel.text = DBRoader.Instance.GetText(currentCutSceneRow._textid);
    }

    public void ShowArrow()
    {
        nextTextArrow.SetActive(true);
    }


    /// <summary>
    /// Clears the current row and id and stops music and effects before deactivating, so
    /// CheckNextAction returns false until Init sets a new id.
    /// </summary>
    public void Hide()
    {
        EndAction();

        gameObject.SetActive(false);
    }

    void EndAction()
    {
        currentCutSceneRow = null;
        currentCutSceneId = string.Empty;

        AudioManager.Instance.StopBGM();
        AudioManager.Instance.StopEffect();
    }

    /// <summary>
    /// The row is stored even when a later check fails. A row is refused once its end quest is
    /// cleared, and also when it names a start quest that is not yet cleared; an empty start
    /// condition means no requirement.
    /// </summary>
    public bool CheckNextAction()
    {
        if (DBRoader.Instance == null)
        {
            Utility.LogError("Not Found DBRoader");
            return false;
        }

        if (string.IsNullOrEmpty(currentCutSceneId))
        {
            return false;
        }

        GoogleFu.CutsceneText cutSceneText = DBRoader.Instance.GetCutSceneTextDB();
        if (cutSceneText == null)
        {
            Utility.LogError("Not Found cutSceneText");
            return false;
        }

        currentCutSceneRow = cutSceneText.GetRow(currentCutSceneId);
        if (currentCutSceneRow == null)
        {
            Utility.LogError("Not Found CutSceneId: " + currentCutSceneId);
            return false;
        }

        string endConditionId = currentCutSceneRow._endconditionquest;
        string startConditionId = currentCutSceneRow._startconditionquest;


        if (QuestManager.Instance == null)
        {
            Utility.LogError("Not Found QuestManager");
            return false;
        }

        if (QuestManager.Instance.IsClearQuest(endConditionId))
        {
            return false;
        }

        if (!string.IsNullOrEmpty(startConditionId))
        {
            if (!QuestManager.Instance.IsClearQuest(startConditionId))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Completing a row whose next id is empty ends the chain, because CheckNextAction then returns
    /// false.
    /// </summary>
    public void CompleteAction()
    {
        QuestManager.Instance.ClearQuest(currentCutSceneRow._clearquest);
        AchievementManager.Instance.AddClear(currentCutSceneRow._achievementid);
        currentCutSceneId = currentCutSceneRow._nexteventselectid;
    }
}
