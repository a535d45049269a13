/*
 * Shows a debuff icon. SetActive stores the row's text ids and timing, then fades the icon in; an
 * auto-ending debuff then fades toward 0.2 alpha over its whole duration. OnDes fills the labels
 * from those stored ids.
 */
using System.Collections;
using UnityEngine;

public class DebuffIcon : MonoBehaviour
{
	[SerializeField] private UISprite debuffSprite;
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel textLabel;

	private bool isAutoEnd;

	private string nameTextId;
	private string desTextId;

	private float autoEndDurationTime = -1f;

	public void SetActive(Debuff.E_Debuff eDebuff, GoogleFu.DebuffListRow debuffRow)
	{
		// 이펙트 정보 세팅
		var autoEnd = debuffRow._autoend;
		// The fade lasts one tick's time multiplied by the repeat count; for example, 2s × 3 gives
		// 6s.
		var time = debuffRow._durationtime * debuffRow._repeatcount;

		debuffSprite.spriteName = eDebuff.ToString();
		debuffSprite.MakePixelPerfect();

		isAutoEnd = autoEnd;
		autoEndDurationTime = time;
		nameTextId = debuffRow._nametextid;
		desTextId = debuffRow._destextid;

		SetActiveDes(false);

		// Stopping the coroutine by name cancels a running fade, so calling this again restarts it
		// from alpha 0.
		StopCoroutine("FadeOutCoroutine");

		if (null == gameObject) {
			return;
		}

		if (enabled && gameObject.activeInHierarchy)
		{
			StartCoroutine("FadeOutCoroutine");
		}
	}

	void SetActiveDes(bool isActive)
	{
		titleLabel.gameObject.SetActive(isActive);
		textLabel.gameObject.SetActive(isActive);
	}

	public void OnDes() {

		if (titleLabel != null)
		{
			titleLabel.text = DBRoader.Instance.GetText(nameTextId);
		}
		if (textLabel != null)
		{
			textLabel.text = DBRoader.Instance.GetText(desTextId);
		}

		SetActiveDes(true);
	}

	public void OffDes() {
		SetActiveDes (false);
	}

	IEnumerator FadeOutCoroutine()
	{
		TweenAlpha.Begin (gameObject, 0f, 0f);
		yield return new WaitForSeconds (0.1f);
		TweenAlpha.Begin (gameObject, 0.4f, 1f);
		yield return new WaitForSeconds (0.4f);

		// 지정된 시간동안 보여지던 이펙트이면 TweenAlpha로 
		// 연출을 시작하자. 
		if (isAutoEnd) {
			TweenAlpha.Begin (gameObject, autoEndDurationTime, 0.2f);
			// Using scaled time keeps the fade in step with game time.
			gameObject.GetComponent<TweenAlpha>().ignoreTimeScale = false;
		}
	}

	public void FadeOutRemove()
	{
		TweenAlpha.Begin(gameObject, 0.5f, 0f);
		// The 0.7s delay lets the 0.5s fade finish first.
		Invoke("RemoveObject", 0.7f);
	}

	public void RemoveObject() {
		Destroy(gameObject);
	}
}
