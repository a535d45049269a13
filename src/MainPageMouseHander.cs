/*
 * Relays pointer events from one menu button to the ArrowSelecter on arrowManager; hovering lights
 * this button's arrowObject.
 */
using UnityEngine;

public class MainPageMouseHander : MonoBehaviour
{
	public GameObject arrowObject;	
	public GameObject arrowManager;
	bool IsInputEnter;

	ArrowSelecter arrowSelecter;

	void Start()
	{
		arrowSelecter = arrowManager.GetComponent<ArrowSelecter>();
	}

	void Update()
	{
	}

	void onMouseOver()
	{
		arrowSelecter.ArrowHover(arrowObject);
	}

	void onMouseOut()
	{
	}

	/// <summary>
	/// Lights this button's own arrow, then selects it.
	/// </summary>
	void onMouseClicked()
	{
		// ArrowSelect acts on whichever arrow is lit, so lighting this one first makes the click
		// choose it.
		if(null != arrowSelecter)
		{
			arrowSelecter.ArrowHover(arrowObject);
		            arrowSelecter.ArrowSelect();
		}
	}
}
