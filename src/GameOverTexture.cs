/*
 * Picks a game-over image from how far the quests in clearQuest have got, then fades it up from
 * black. Start sets the image and zeroes the tint, keeping alpha; Update counts frames through a
 * delay, a hold phase and then brightening steps until colorValue reaches 1.
 */
using UnityEngine;

public class GameOverTexture : MonoBehaviour 
{
	[SerializeField]
	private Texture2D[] textureGroup;
	[SerializeField]
	private UITexture mainTexture;

	private float waitTime;
	
	[SerializeField]
	private float plusValue = 0.5f;

	private float colorValue;
	private bool updateOn;

	private float addValue;
	private int step;

	private string[] clearQuest = {"Q_25", "Q_56", "Q_69"};

	void Start () 
	{
		// Checked from the last quest down, so the furthest cleared one wins: with the second and
		// third cleared, textureGroup[3] is shown.
		if ( QuestManager.Instance.IsClearQuest( clearQuest[2] ) )
		{
			mainTexture.mainTexture = textureGroup[3];	
		}
		else if ( QuestManager.Instance.IsClearQuest( clearQuest[1] ) )
		{
			mainTexture.mainTexture = textureGroup[2];
		}
		else if ( QuestManager.Instance.IsClearQuest( clearQuest[0] ) )
		{
			mainTexture.mainTexture = textureGroup[1];
		}
		else
		{
			mainTexture.mainTexture = textureGroup[0];
		}

		waitTime = 0.0f;
		colorValue = 0.0f;
		addValue = 0.0f;

		mainTexture.color = new Color( colorValue, colorValue, colorValue, mainTexture.color.a );

		step = 0;
		updateOn = true;
	}
	
	void Update () 
	{
		if ( updateOn == false )
			return;

		if ( colorValue >= 1.0f )
			return;

		// Grows per frame, not per second. Step 0 adds plusValue each frame until addValue reaches
		// 20, 40 frames at 0.5; step 1 then goes to colorValue 0.5 and, about ten frames later,
		// 1.5, which ends the fade.
		waitTime += 0.1f;

		if ( waitTime >= 1.0f )
		{
			if ( step == 0 )
			{
				addValue += plusValue;

				if (addValue >= 20.0f)
				{
					addValue = 0.0f;
					step = 1;
				}
			}
			else if ( step == 1 )
			{
				waitTime = 0.0f;

				addValue += plusValue;
				colorValue += addValue;

				mainTexture.color = new Color( colorValue, colorValue, colorValue, mainTexture.color.a );
			}
		}
	}
}
