using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// For Xml Save Class
/// </summary>
[System.Serializable]
public class Quest
{
    public string questID;
    public string clearGoal;
    public string stageTag;
    public bool clear;
}

/// <summary>
/// QuestView의 질문을 위해 이중Class로 만듦
/// </summary>
[System.Serializable]
public class QuestView
{
    public string questID;
    public bool isClear;
    public string desText;
    public string desTextDialogue;
    public string desTextOther;
}
///<summary>
/// Description : 퀘스트 매니저
///             퀘스트 정보는 Excel Data Load 하여 Data할당, 리스트로 관리
///</summary>
public class QuestManager : MonoBehaviour {
    public QuestView[] viewQuestsClear;
    public List<Quest> questList;
    
    
    static QuestManager instance_;
    static void Load(GameObject go)
    {
        instance_ = go.GetComponent<QuestManager>();
    }
    public static QuestManager Instance
    {
        get { return instance_; }
    }
    public void Init()
    {
        Load(gameObject);

        if (questList == null)
        {
            questList = new List<Quest>();
        }
        else
        {
            questList.Clear();
        }

        GoogleFu.QuestList cache = DBRoader.Instance.GetQuestListDB();
        // The view array is rebuilt with the same order and length as questList, so index i refers
        // to the same quest in both.
        viewQuestsClear = new QuestView[cache.rowNames.Length];
        for (int i = 0; i < cache.rowNames.Length; i++)
        {
            Quest quest = new Quest();
            quest.questID = cache.rowNames[i];
            quest.clearGoal = cache.GetRow(quest.questID)._cleargoal;
            quest.stageTag = cache.GetRow(quest.questID)._stagetag;
            // Every quest starts uncleared; saved state is applied later by SetList.
            quest.clear = false;

            viewQuestsClear[i] = new QuestView();
            viewQuestsClear[i].questID = quest.questID;
            viewQuestsClear[i].isClear = quest.clear;
            viewQuestsClear[i].desText = cache.GetRow(quest.questID)._destext;
            viewQuestsClear[i].desTextDialogue = cache.GetRow(quest.questID)._resultdestextdialogue;
            viewQuestsClear[i].desTextOther = cache.GetRow(quest.questID)._resultdestextother;

            questList.Add(quest);
        }
    }
    /// <summary>
    /// Data Save Question
    /// </summary>
    public List<Quest> GetList()
    {
        return questList;
    }
    /// <summary>
    /// Load Data for Quest Setting List
    /// </summary>
    public void SetList(List<Quest> _questlist)
    {
        // Init rebuilds the list from the database first, and saved entries then set the clear
        // flag of the quest with their id, so a save of another order or length still loads.
        Init(); // List Clear and After List Clear, Database Load
        if (_questlist == null)
        {
            return;
        }
        for (int i = 0; i < _questlist.Count; i++)
        {
            // Goal and tag stay the database's; an id no longer there is skipped.
            Quest quest = GetQuest(_questlist[i].questID);
            if (quest != null)
            {
                quest.clear = _questlist[i].clear;
            }
        }
        ResetQuestViewInfo();
    }
    /// <summary>
    /// Get Quest Class structure 
    /// </summary>
    public Quest GetQuest(string questId)
    {
        if (string.IsNullOrEmpty(questId))
        {
            return null;
        }
        // If several quests share an ID, only the first match is returned.
        return questList.FirstOrDefault(q => q.questID.Equals(questId));
    }
    /// <summary>
    ///Get ClearInformation for Quest 
    /// </summary>
    public bool IsClearQuest(string questId)
    {
        Quest clearQuest = GetQuest(questId);

        if (clearQuest == null)
        {
            Utility.LogError("Not Found Quest:" + questId);
            return false;
        }

        return clearQuest.clear;
    }
    /// <summary>
    /// Set View For UI Setting
    /// </summary>
    public void ResetQuestViewInfo()
    {
        // Copies clear flags from quests to views; SetQuestForViewList copies the other way.
        for (int i = 0; i < questList.Count; i++)
        {
            viewQuestsClear[i].isClear = questList[i].clear;
        }
    }

    public void SetQuestForViewList()
    {
        Utility.Log("updateQuest");

        for (int i = 0; i < questList.Count; i++)
        {
            questList[i].clear = viewQuestsClear[i].isClear;
        }
    }

    /// <summary>
    /// Quest 상태 변경
    /// </summary>
    public bool ClearQuest(string clearQuestId)
    {
        if (string.IsNullOrEmpty(clearQuestId))
        {
            return false;
        }
        Quest questFind = questList.FirstOrDefault(t => t.questID.Equals(clearQuestId));

        if (questFind == null)
        {
            Utility.LogError("Not Found QuestID :" + clearQuestId);
            return false;
        }

        // The sound plays even when the quest was already cleared.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.CLEAR_QUEST);
        }

        questFind.clear = true;

        ResetQuestViewInfo();

        return true;
    }
}
