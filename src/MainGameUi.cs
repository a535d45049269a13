/*
 * Switches the in-game HUD and its four menu areas on and off. Enabling the whole HUD or the
 * middle-bottom menu also calls AllActiveButton(true), so button tints and quest locks are
 * refreshed each time they appear. The three top menus only toggle, and each setter does nothing
 * when its area is unassigned.
 */
using UnityEngine;

public class MainGameUi : MonoBehaviour
{
	[SerializeField]
	private GameObject goMiddleBottomMenu;

	[SerializeField]
	private GameObject goLeftTopMenu;

	[SerializeField]
	private GameObject goMiddleTopMenu;

	[SerializeField]
	private GameObject goRightTopMenu;

	[SerializeField]
	private MainGameUIButtonHandler mainGameUiBtnHandler;

	public void SetAllActive(bool isActive)
	{
		gameObject.SetActive(isActive);

		if(isActive)
		{
			mainGameUiBtnHandler.AllActiveButton(true);
		}
	}

	public MainGameUIButtonHandler GetMainGameUiHandler()
	{
		return mainGameUiBtnHandler;
	}

	public void SetMiddleBottomActive(bool isActive)
	{
		if(goMiddleBottomMenu == null)
		{
			return;
		}

		goMiddleBottomMenu.SetActive(isActive);

		if(isActive)
		{
			mainGameUiBtnHandler.AllActiveButton(true);
		}
	}

	public void SetLeftTopActive(bool isActive)
	{
		if(goLeftTopMenu == null)
		{
			return;
		}

		goLeftTopMenu.SetActive(isActive);


	}

	public void SetMiddleTopActive(bool isActive)
	{
		if(goMiddleTopMenu == null)
		{
			return;
		}

		goMiddleTopMenu.SetActive(isActive);
	}

	public void SetRightTopActive(bool isActive)
	{
		if(goRightTopMenu == null)
		{
			return;
		}

		goRightTopMenu.SetActive(isActive);
	}
}
