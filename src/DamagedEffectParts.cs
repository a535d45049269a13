/*
 * Plays a three-step damage splash at a random UIAnchor child of MainGameUI, using one of two
 * groups of this object's children. StartDamagedEffect picks an anchor and a group and calls
 * ContinueDamagedEffect. That method clones the part at nCurrentIndex under the anchor, chains the
 * next step 0.01 seconds later for the first two, and on the third tweens alpha and scale and
 * schedules StopDamage to destroy the clone.
 */
using UnityEngine;
using System.Collections;

public class DamagedEffectParts : MonoBehaviour
{
	const float ZOrder = -50.0f;

	const int MAX_EFFECT_GROUP_COUNT = 2;
	const int MAX_EFFECT_COUNT = 3;

	public float ScaleValue;
	public float ScaleingTime;
	public float OpacityTime;
	public float StopTime;

	/// <summary>
	/// Children 0..2 go to the first list and every later child to the second; each step indexes
	/// the chosen list by nCurrentIndex 0..2, so each group needs at least three parts.
	/// </summary>
	ArrayList DamagedEffectPartsList_1;
	ArrayList DamagedEffectPartsList_2;
	ArrayList SelectedDamagedEffectPartsList ;
	ArrayList DamagedEffectPositionList;

	Transform m_SelectedEffectPart;

	float m_fDisplayTime;

	int m_nEffectCount;

	int nCurrentIndex;

	Transform m_SelecetedEffectPosition;

	// Use this for initialization
	void Start()
	{
		DamagedEffectPartsList_1 = new ArrayList ();
		DamagedEffectPartsList_2 = new ArrayList ();

		DamagedEffectPositionList = new ArrayList ();

		GameObject MainGameUI = GameObject.FindGameObjectWithTag ("MainGameUI");

		int nChildCount = MainGameUI.transform.childCount;
		for (int i=0; i<nChildCount; i++) 
		{
			if( "UIAnchor" == MainGameUI.transform.GetChild(i).transform.tag )
			{
				DamagedEffectPositionList.Add( MainGameUI.transform.GetChild(i) );
			}
		}

		m_nEffectCount = transform.childCount;

		for ( int i=0; i<m_nEffectCount; i++ )
		{
			if ( i >= 0 && i < MAX_EFFECT_COUNT )
			{
				DamagedEffectPartsList_1.Add ( this.transform.GetChild(i) );
			}
			else
			{
				DamagedEffectPartsList_2.Add ( this.transform.GetChild(i) );
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	// 데미지 화면
	public void ContinueDamagedEffect()
	{
		// After the third step nCurrentIndex is 3, so a further call resets it to 0 and shows
		// nothing.
		if (nCurrentIndex < 0 || nCurrentIndex >= MAX_EFFECT_COUNT )
		{
			nCurrentIndex = 0;
			return;
		}

		// Each step destroys the previous clone first, so only one clone is alive at a time.
		StopDamagedEffect ();

		m_SelectedEffectPart = GameObject.Instantiate( (Transform)SelectedDamagedEffectPartsList[nCurrentIndex] );
		if( null == m_SelectedEffectPart )
		{
			return;
		}
		m_SelectedEffectPart.gameObject.SetActive( true );

		m_SelectedEffectPart.SetParent ( m_SelecetedEffectPosition.transform );

		m_SelectedEffectPart.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, ZOrder);

		// MAX_EFFECT_GROUP_COUNT doubles as the step limit here: steps 0 and 1 chain on, step 2
		// animates.
		if (nCurrentIndex < MAX_EFFECT_GROUP_COUNT) 
		{
			StartCoroutine (ConitnueDamage (0.01f));
		} 
		else 
		{
			Vector3 vScale = m_SelectedEffectPart.gameObject.transform.localScale;
			TweenAlpha.Begin (m_SelectedEffectPart.gameObject, ScaleingTime, 0.0f);
			TweenScale.Begin ( m_SelectedEffectPart.gameObject, OpacityTime, new Vector3(vScale.x*ScaleValue, vScale.y*ScaleValue, vScale.z*ScaleValue) );

			float fDisplayTime = 0.0f;
			// The display time takes the smaller of OpacityTime and ScaleingTime, then adds
			// StopTime.
			if (OpacityTime > ScaleingTime) 
			{
				fDisplayTime = ScaleingTime;
			}
			else 
			{
				fDisplayTime = OpacityTime;
			}
			// Example: OpacityTime 0.5, ScaleingTime 0.3 and StopTime 0.2 give 0.5 seconds.
			m_fDisplayTime = fDisplayTime + StopTime;

			StartCoroutine ("StopDamage");
		}

		nCurrentIndex++;
	}

	public void StartDamagedEffect()
	{
		nCurrentIndex = 0;

		StopDamagedEffect ();

		// 빈위치 받아오기
		GameObject MainGameUI = GameObject.FindGameObjectWithTag ("MainGameUI");
		int nAnchorcount = 0;
		if (null != MainGameUI) 
		{
			nAnchorcount = DamagedEffectPositionList.Count;
		}
		// Random.Range with ints excludes the upper bound, so the index is 0..count-1.
		int nSelectedPosIndex = Random.Range (0, nAnchorcount);
		m_SelecetedEffectPosition = (Transform)DamagedEffectPositionList[nSelectedPosIndex];

		int nSelectedGroupIndex = Random.Range (0, MAX_EFFECT_GROUP_COUNT);
		switch (nSelectedGroupIndex) {
		case 0:
			SelectedDamagedEffectPartsList = DamagedEffectPartsList_1;
			break;
		case 1:
			SelectedDamagedEffectPartsList = DamagedEffectPartsList_2;
			break;
		default:
			break;
		}
		ContinueDamagedEffect ();
	}

	public void StopDamagedEffect()
	{
		if ( null != m_SelectedEffectPart )
		{
			Destroy( m_SelectedEffectPart.gameObject );
		}
		StopCoroutine ("StopDamage");
	}

	IEnumerator ConitnueDamage ( float fWaitTime )
	{
		yield return new WaitForSeconds(fWaitTime);
		ContinueDamagedEffect ();
	}

	/// <summary>
	/// Disabling the object destroys any clone still showing and cancels its timer.
	/// </summary>
	void OnDisable()
	{
		StopDamagedEffect ();
	}

	IEnumerator StopDamage()
	{
		yield return new WaitForSeconds(m_fDisplayTime);
		StopDamagedEffect ();
	}

}
