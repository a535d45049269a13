/*
 * Keeps a character's active debuffs and their row of icons under viewParentTm. AddDebuff creates
 * a DebuffIcon from Resources, builds the Debuff through Debuff.GetDebuffInstance with the owning
 * CharStatus and a lazily made DebuffGroup child, starts it, and re-centres the row; RemoveDebuff
 * ends it and re-centres again. A type appears at most once: re-adding an overlapping type
 * replaces it, otherwise the existing one stays.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DebuffStatus : MonoBehaviour {

	Transform	viewParentTm = null;

	GameObject	goDebuffGroup;

	CharStatus charStatus;

	List<Debuff>	debuffList = new List<Debuff>();

	GameObject GetDebuffGroup()
	{
		if(goDebuffGroup == null)
		{
			// Created on first use and reused for every debuff.
			goDebuffGroup = NGUITools.AddChild(gameObject);
			goDebuffGroup.name = "DebuffGroup";
		}

		return goDebuffGroup;
	}

	public List<Debuff.E_Debuff> GetDebuffEnumList()
	{
		if(debuffList == null)
			return null;

		List<Debuff.E_Debuff> debuffEnumList = new List<Debuff.E_Debuff>();
		for(int i = 0; i < debuffList.Count; i++)
		{
			debuffEnumList.Add(debuffList[i].debuffType);
		}

		return debuffEnumList;
	}

	public void Init(Transform _viewParentTm, CharStatus _charStatus)
	{
		viewParentTm = _viewParentTm;
		charStatus = _charStatus;

		DebuffListClear();
	}

	public bool HasDebuff(Debuff.E_Debuff eDebuff)
	{
		if(debuffList == null)
			return false;

		if(debuffList.Count == 0)
			return false;

		Debuff debuff = debuffList.FirstOrDefault( t => t.debuffType.Equals(eDebuff) );
		return (debuff != null);
	}

	/// <summary>
	/// Returns true for any non-null list; individual failures are only logged.
	/// </summary>
	public bool AddListDebuff(List<Debuff.E_Debuff> eDebuffList)
	{
		if(eDebuffList == null)
			return false;

		for(int i = 0; i < eDebuffList.Count; i++)
		{
			if(AddDebuff(eDebuffList[i]) == false)
			{
				Utility.LogError("Not Add Debuff :" + eDebuffList[i].ToString() );
			}
		}

		return true;
	}

	/// <summary>
	/// Empties the list and destroys every child object under viewParentTm.
	/// </summary>
	public void DebuffListClear()
	{
		debuffList.Clear();

		if(viewParentTm == null)
			return;

		if(viewParentTm.childCount <= 0)
			return;

		for(int i = viewParentTm.childCount - 1; i >= 0; i--)
		{
			GameObject.Destroy(viewParentTm.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Returns true both when a debuff is created and when a non-overlapping one already exists;
	/// false only when the icon prefab fails to load.
	/// </summary>
	public bool AddDebuff(Debuff.E_Debuff eDebuff)
	{
		//지금이랑 같은 디버프라면 지우기
		Debuff debuff = debuffList.FirstOrDefault( t => t.debuffType.Equals(eDebuff) );		
		if(debuff != null)
		{
			if(debuff.IsDebuffOverLap() == true)
			{
				Utility.Log("OverlapUSe:" + debuff.debuffType.ToString());
				// Ends the old instance without cure, then falls through to build a fresh one.
				RemoveDebuff(debuff.debuffType, false);
				debuff = null;
			}
			else
			{
				Utility.Log("Not OverlapUSe:" + debuff.debuffType.ToString());
			}
		}

		//디버프 생성해보고, 되면 넣을 것
		if(debuff == null )
		{
			GameObject obj = Object.Instantiate(Resources.Load("Prefab/DebuffIcon")) as GameObject;
			if(obj == null)
			{
				Utility.LogError("Not Create DebuffIcon Prefab");
				return false;
			}

			obj.transform.parent = viewParentTm;
			obj.transform.localPosition = Vector3.zero;

			DebuffIcon debuffIcon = obj.GetComponent<DebuffIcon>();

			Debuff newDebuff = Debuff.GetDebuffInstance(charStatus, GetDebuffGroup(), eDebuff, debuffIcon);
			newDebuff.DebuffStart();
			debuffList.Add(newDebuff);
		}

		Reposition();

		return true;
	}

	public bool RemoveDebuff(Debuff.E_Debuff eDebuff, bool isCure)
	{
		//지금이랑 같은 디버프라면 지우기
		Debuff debuff = debuffList.FirstOrDefault( t => t.debuffType.Equals(eDebuff) );		
		if(debuff == null)
			return false;

		//디버프가 있으니까 지울 것
		debuff.End(isCure);
		debuffList.Remove(debuff);
		debuff = null;

		Reposition();

		return true;
	}

	/// <summary>
	/// Spaces icons 70 apart centred on 0, then shifts the row half a gap left: with three icons
	/// startPos is -70 and x is -105, -35 and 35.
	/// </summary>
	void Reposition()
	{
		float debuffGap = 70.0f;
		float startGapHafl = debuffGap / 2;

		float startX = 0.0f;

		//재정렬해줄 것
		int debuffCount = debuffList.Count;
		if(debuffCount == 0)
			return;

		float startPos = debuffGap * (debuffCount - 1) * (-0.5f) + startX;
		float yValue = 0.0f;

		Debuff debuff = null;
		float xValue = 0.0f;
		for(int i = 0; i < debuffCount; i++)
		{
			debuff = debuffList[i];
			Transform tm = debuff.debuffIcon.transform;
			xValue = startPos + debuffGap * i - startGapHafl;
			tm.localPosition = new Vector3(xValue, yValue, 0.0f);
		}
	}
}
