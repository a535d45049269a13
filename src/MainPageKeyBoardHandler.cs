/*
 * Polls the configured up, down and interaction keys each frame and passes them to the
 * ArrowSelecter on this object, at most one action per frame in that priority, and none while it
 * reports input blocked.
 */
using UnityEngine;

public class MainPageKeyBoardHandler : MonoBehaviour
{
	private ArrowSelecter arrowSelecter;

	void Start()
	{
		arrowSelecter = GetComponent<ArrowSelecter>();
	}


	void Update()
	{
		if(arrowSelecter == null)
			return;

		if(!arrowSelecter.IsButtonControlPossible())
			return;

		if(SettingManager.PlayerInstance().OnUpKey(true))
		{
			arrowSelecter.ArrowUp();
		}
		else if(SettingManager.PlayerInstance().OnDownKey(true))
		{
			arrowSelecter.ArrowDown();
		}
		else if(SettingManager.PlayerInstance().OnInteractionKey(true))
		{
			arrowSelecter.ArrowSelect();
		}
	}
}
