/*
 * Builds a row of life icons under this object and updates them as life changes. Init clones
 * m_nMaxLife icons into m_LifeList, alternating two prefabs and scales, and m_nCurrentLife counts
 * how many icons from the front are live. RemoveLife and AddLife fade the icon at that boundary
 * out or in, and SetLife(int) sets the count outright. SetLifeBlighted, SetLifeBleed and
 * SetLifeOriginal swap one icon's sprite, adding a pulsing AlphaFade for the poison and bleeding
 * sprites.
 */
using UnityEngine;
using System.Collections;
using System;

public class LifeManager : MonoBehaviour
{
	const float posX = 32.5f;
	const float posY = -32.5f;

	const float LIFE_MAX_WIDTH = 32.5F;
	const float LIFE_MAX_HEIGHT =-32.5F;

	/// <summary>
	/// Original sprite per icon index, alternating like the two prefabs; only indices 0 to 4 exist,
	/// so SetLifeOriginal ignores icons past the fifth.
	/// </summary>
	private string[] hpSpriteNameArray = new string[]{"HP2", "HP1", "HP2", "HP1", "HP2"};

	const float gap_offsetX = 5F;
	const float gap_offsetY = 5F;
	public GameObject m_LifeObject1;
	public GameObject m_LifeObject2;

	public int m_nMaxLife;
	public float m_fScale1;
	public float m_fScale2;
	public float m_fPosOffsetX;
	public float m_fPosOffsetY;
	public float m_fGap;

	private int m_nCurrentLife;

	private ArrayList m_LifeList;
	const string poisonSpriteName = "HP3";
	const string bleedingSpriteName = "HP4";
	void Start () 
	{
		if(m_LifeList == null)
		{
			Init();
		}
	}
	
	private void Init()
	{
		m_LifeList = new ArrayList();

		m_nCurrentLife = m_nMaxLife;

		InitLifeList(m_nCurrentLife);
	}

	public void SetLifeBlighted(int num)
	{
		SetLife(num, poisonSpriteName);
	}

	public void SetLifeBleed(int num)
	{
		SetLife(num, bleedingSpriteName);
	}

	public void SetLifeOriginal(int num)
	{
		if(num <0 || num >= hpSpriteNameArray.Length)
			return;

		string spriteName = hpSpriteNameArray[num];
		SetLife(num, spriteName);
	}

	private void SetLife(int num, string spriteName)
	{
		if(num <0 || num >= m_LifeList.Count)
			return;



		GameObject obj = (GameObject)m_LifeList[num];

		UISprite[] sprites = obj.GetComponentsInChildren<UISprite>(true);

		UISprite sprite = null;

		if(sprites != null && sprites.Length >0)
		{
			sprite = sprites[0];
		}

		if(sprite != null)
		{
			// Returning when the sprite already matches keeps an existing AlphaFade pulse from
			// being reset or duplicated.
			if(spriteName.Equals(sprite.spriteName))
				return;

			sprite.spriteName = spriteName;

			AlphaFade fade = null;

			switch(spriteName)
			{
			case bleedingSpriteName:
			case poisonSpriteName:
				// Poison and bleeding add a pulse with minimum 0.5 and step 0.05 unless one is
				// already there; any other sprite restores full alpha and removes the pulse.
				if(sprite.gameObject.GetComponent<AlphaFade>()==null)
				{
					fade = sprite.gameObject.AddComponent<AlphaFade>();
					fade.SetMinFadeValue(0.5f);
					fade.SetAddFadeValue(0.05f);
				}
				break;
			default:

				fade = sprite.gameObject.GetComponent<AlphaFade>();

				if(fade != null)
				{
					fade.ResetSpriteAlpha();
					Destroy(fade);
				}
				break;
			}
		


			sprite.MakePixelPerfect();
		}


	}

	public void RemoveLife()
	{
		// The icon at index m_nCurrentLife - 1 is the last live one. For example, with 3 live
		// icons, icon 2 tweens to alpha 0 over 0.5 s and the count becomes 2. The icon stays
		// active, and its AlphaFade is removed so it cannot interfere with the tween.
		if(m_nCurrentLife <= 0 || m_nCurrentLife > m_LifeList.Count)
			return;

		GameObject obj = (GameObject)m_LifeList[m_nCurrentLife-1];


		m_nCurrentLife--;

		if(m_nCurrentLife < 0)
		{
			m_nCurrentLife = 0;
		}

		if(!obj.activeSelf)
		{
			obj.SetActive(true);
		}

		AlphaFade fade = obj.GetComponentInChildren<AlphaFade>();

		if(fade != null)
		{
			Destroy(fade);
		}

		TweenAlpha.Begin(obj, 0.5f, 0f);



	}

	private void RemoveLifeTwFinish()
	{
	}

	public void SetLife(int life)
	{
		if(m_LifeList == null)
		{
			Init();
		}

		// life runs from 0 to Count, and icons with index below life are shown; for example, life
		// 2 with 5 icons shows icons 0 and 1 and hides 2 to 4. Unlike the other members, this
		// builds the list itself if Start has not run.
		if(life < 0 || life > m_LifeList.Count)
			return;

		GameObject obj = null;
		UISprite sprite = null;

		for(int i=0; i<m_LifeList.Count; ++i)
		{
			obj = (GameObject)m_LifeList[i];
			sprite = obj.GetComponentsInChildren<UISprite>(true)[0];

			if(life > i)
			{
				sprite.alpha = 1f;
				obj.SetActive(true);
			}
			else
			{
				sprite.alpha = 0f;
				obj.SetActive(false);
			}
		}

		m_nCurrentLife = life;
	}

	public void AddLife()
	{
		if(m_nCurrentLife < 0 || m_nCurrentLife >= m_LifeList.Count)
			return;

		// Index m_nCurrentLife is the first empty slot. It becomes live and tweens to alpha 1 over
		// 0.5 s, and the count is capped at m_nMaxLife.
		GameObject obj = (GameObject)m_LifeList[m_nCurrentLife];

		if(!obj.activeSelf)
		{
			obj.SetActive(true);
		}

		// 블러처리까지 한번 뺐다가 넣었다가 해줌
		if(m_nCurrentLife -1 >= 0)
			SetLifeOriginal(m_nCurrentLife-1);

		SetLifeOriginal(m_nCurrentLife);

		m_nCurrentLife++;

		if(m_nCurrentLife > m_nMaxLife)
		{
			m_nCurrentLife = m_nMaxLife;
		}

		TweenAlpha.Begin(obj, 0.5f, 1f);
	}

	/// <summary>
	/// With both scales 1 and m_fGap 0, icon 0 sits at x 5, icon 1 at 5 + 32.5 = 37.5, and icon 2
	/// at 37.5 + 5 + 32.5 = 75. Even icons sit 8 lower (-5 - 3) than odd ones.
	/// </summary>
	private void InitLifeList(int nLifeCount)
	{
		if(m_LifeList == null || nLifeCount <0)
		{
			return;
		}


		m_LifeList.Clear();


		float fPosX = 0f;
		float fOffeset = 0f;

		for(int i=0; i<nLifeCount; ++i)
		{
			GameObject life_tmp = null;
			float fScale_thisLife = 0F;


			if(i%2 == 0)
			{
				life_tmp = (GameObject)Instantiate(m_LifeObject1);
				fScale_thisLife = m_fScale1;
				fPosX += gap_offsetX;
				fOffeset = -gap_offsetY -3;
			}
			else
			{
				life_tmp = (GameObject)Instantiate(m_LifeObject2);
				fScale_thisLife = m_fScale2;
				fOffeset = gap_offsetY -gap_offsetY;
			}

			if(i != 0)
			{
				fPosX += LIFE_MAX_WIDTH * fScale_thisLife + m_fGap;
			}

			life_tmp.transform.Translate(m_fPosOffsetX + fPosX, m_fPosOffsetY + LIFE_MAX_HEIGHT*fScale_thisLife + fOffeset, 0F);
			// Passing false keeps the already translated position values as local coordinates
			// under this object.
			life_tmp.transform.SetParent(transform, false);
			life_tmp.transform.localScale = new Vector2(fScale_thisLife, fScale_thisLife);

			m_LifeList.Add(life_tmp);
		}
	}
}
