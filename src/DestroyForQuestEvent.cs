/*
 * Destroys a gathered set of scene objects, then its own GameObject, once a quest counts as
 * cleared. Callers fill the list with AddDestroyObject, may set a quest id, then call EventStart.
 * The coroutine polls QuestManager every 0.1 seconds until IsClearQuest returns true; a null or
 * empty id skips the wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestroyForQuestEvent : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> destroyList;

    [SerializeField]
    private string destroyCheckQuestId;

    public void SetDestroyQuestId(string _destroyCheckQuestId)
    {
        destroyCheckQuestId = _destroyCheckQuestId;
    }

    public void AddDestroyObject(GameObject go)
    {
        if (go == null)
        {
            Utility.LogError("destroyObject == null");
            return;
        }

        if (destroyList == null)
        {
            destroyList = new List<GameObject>();
        }

        destroyList.Add(go);
    }
	
    public void AddDestroyObject(List<GameObject> goList)
    {
        if (goList == null)
        {
            Utility.LogError("destroyObject == null");
            return;
        }

        // Replaces the list instead of appending, so any entries still queued are dropped without
        // being destroyed.
        if (destroyList != null && destroyList.Count > 0)
        {
            Utility.LogWarning("Not Clear DestroyList remainCount :" + destroyList.Count);
        }

        // Stores the caller's list instance itself, so the Clear at the end also empties the
        // caller's list.
        destroyList = goList;
    }

    public void EventStart()
    {
        StartCoroutine(DestroyCoroutine());
    }

    private IEnumerator DestroyCoroutine()
    {
        bool destroyEvent = false;

        if (string.IsNullOrEmpty(destroyCheckQuestId))
        {
            destroyEvent = true;
        }

        while (destroyEvent == false)
        {
            // Waits before each check, so even an already cleared quest delays destruction by at
            // least 0.1 seconds.
            yield return new WaitForSeconds(0.1f);

            if (QuestManager.Instance.IsClearQuest(destroyCheckQuestId))
            {
                destroyEvent = true;
            }
        }

        for(int i=0; i < destroyList.Count; ++i)
        {
            Destroy(destroyList[i]);
        }

        destroyList.Clear();

        // Removing this component's object ends the event, so it runs only once.
        Destroy(gameObject);
    }
}
