/*
 * Shows a full-screen damage flash on a child of the MainGameUI object: each hit sets it to full
 * size and fades it out over ScaleingTime, and after OpacityTime it snaps back to zero scale with
 * opacity restored for the next hit.
 */
using UnityEngine;
using System.Collections;

public class DamagedEffectFullScreen : MonoBehaviour {

	public float ScaleingTime;
	public float OpacityTime;

	GameObject DamagedEffectFullObject;

	void Start () {
		GameObject MainGameUI = GameObject.FindGameObjectWithTag("MainGameUI");
		DamagedEffectFullObject = MainGameUI.transform.FindChild("DamagedEffectFullObject").gameObject;
		StopDamagedEffect ();
	}

	public void StopDamagedEffect()
	{
		if ( null == DamagedEffectFullObject )
		{
			return;
		}
		// Opacity returns to 1 at once while zero scale keeps the object unseen, ready for the
		// next fade.
		TweenAlpha.Begin ( DamagedEffectFullObject, 0.0f, 1.0f );
		DamagedEffectFullObject.transform.localScale = Vector3.zero;
	}

	public void StartDamagedEffect()
	{
		if ( null == DamagedEffectFullObject )
		{
			return;
		}
		DamagedEffectFullObject.SetActive (true);
		DamagedEffectFullObject.transform.localScale = Vector3.one;
		TweenAlpha.Begin (DamagedEffectFullObject, ScaleingTime, 0 );

		// A new hit restarts the hide timer, so an older one does not hide this flash early.
		StopCoroutine ("StopDamage");
		StartCoroutine ("StopDamage", OpacityTime);
	}

	IEnumerator StopDamage(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		StopDamagedEffect ();
	}

}
