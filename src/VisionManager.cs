/*
 * Shows, one message at a time, the text of every vision row whose start quest is cleared and
 * whose end quest is not. Show asks UiManager to close the current UI at once if the dialogue
 * manager, the vision table or the player is missing, or if no row qualifies. Closing each message
 * advances to the next one after 0.1 seconds, and the UI closes after the last.
 * EndMessageCoroutine also closes it whenever the vision key or back key is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VisionManager : UiBase
{
    GoogleFu.VisionList visionList;
    /// <summary>
    /// Indices into visionList.Rows, in table order, of the rows that qualify for display.
    /// </summary>
    List<int> viewVisionNumList = new List<int>();

    /// <summary>
    /// Position in viewVisionNumList of the message currently shown.
    /// </summary>
    int visionPos;
    MoveChar playerMoveCharScript;
	
    public override void Show()
    {
        bool isEnable = true; 
        if(DialogueManager.Instance == null)
        {
            isEnable = false;
        }

        playerMoveCharScript = MoveChar.FindPlayer();
        visionList = DBRoader.Instance.GetVisionListDB();

        if(visionList == null || playerMoveCharScript == null)
        {
            isEnable = false;
        }

        if(!isEnable)
        {
            UiManager.Instance.CurrentUiHide();
            return;
        }

        viewVisionNumList.Clear();
        bool isStartQuest = false;
        bool isEndQuest = false;
        for (int n = 0; n < visionList.Rows.Count; n++)
        {
            isEndQuest = QuestManager.Instance.IsClearQuest(visionList.Rows[n]._endquestid);
            isStartQuest = QuestManager.Instance.IsClearQuest(visionList.Rows[n]._startquestid);
            if (!isEndQuest && isStartQuest)
            {
                viewVisionNumList.Add(n);
            }
        }

        if(viewVisionNumList.Count == 0)
        {
            UiManager.Instance.CurrentUiHide();
            return;
        }

        visionPos = 0;

        playerMoveCharScript.SetVisionIconActive(true);
        UiManager.Instance.PlayerUIShowMode(true);
        NextVision();

        StartCoroutine("EndMessageCoroutine");
    }
	
    /// <summary>
    /// Uses the player found in Show to turn off the vision icon, turns off the player UI, closes
    /// any open message and destroys the object.
    /// </summary>
    public override void Hide()
    {
        playerMoveCharScript.SetVisionIconActive(false);
        UiManager.Instance.PlayerUIShowMode(false);
        viewVisionNumList.Clear();
        DialogueManager.Instance.HideMessage();
        StopCoroutine("EndMessageCoroutine");
        GameObject.Destroy(gameObject);
    }

    IEnumerator EndMessageCoroutine()
    {
        bool isExit = false;
        while (!isExit)
        {
            yield return new WaitForSeconds(0.01f);
            if (SettingManager.PlayerInstance().OnVisionKey() || SettingManager.PlayerInstance().OnEventBackKey())
            {
                isExit = true;
            }
        }

        UiManager.Instance.CurrentUiHide();
    }

    void NextVision()
    {
        int visionIndex = viewVisionNumList[visionPos];
        GoogleFu.VisionListRow row = visionList.Rows[visionIndex];
        string message = DBRoader.Instance.GetText(row._textid);
        DialogueManager.Instance.ShowMessage(message, () =>
        {
            
        }, () =>
        {
            visionPos++;
            if (visionPos >= viewVisionNumList.Count)
            {
                UiManager.Instance.CurrentUiHide();
            }
            else
            {
                // Stopping first leaves at most one advance pending.
                StopCoroutine("NextVisionCoroutine");
                StartCoroutine("NextVisionCoroutine", 0.1f);
            }
        }, false);
    }

    IEnumerator NextVisionCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        NextVision();
    }

}
