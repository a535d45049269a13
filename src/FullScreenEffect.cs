/*
 * Fades a full-screen sprite in, holds it, fades it out and deactivates the object; StartEffect
 * drives the StopDamage coroutine, whose coroutinePlaying flag OnDisable reads.
 */
using UnityEngine;
using System.Collections;

public class FullScreenEffect : MonoBehaviour {

	[SerializeField]
	private UISprite		effectSprite;

	private bool			isInit;
	private bool coroutinePlaying;

	[SerializeField]
	private float fadeInTime = 1.0f;
	[SerializeField]
	private float opacityTime = 1.0f;
	[SerializeField]
	private float fadeOutTime = 0.2f;

	private void Init(){

		if( isInit ){
			return;
		}

		isInit = true;
		// A zero-duration tween hides the sprite at once.
		TweenAlpha.Begin( effectSprite.gameObject, 0.0f, 0.0f );


	}
	// Use this for initialization
	void Awake () {
		Init ();
	}

	public void StopEffect(){

		if( null == effectSprite ){
			return;
		}

		TweenAlpha.Begin( effectSprite.gameObject, fadeOutTime, 0.0f );
	}

	public void StartEffect( ){
		
		if( null == effectSprite ){
			return;
		}

		Init ();

		// Must come before StartCoroutine, which fails on an inactive object.
		gameObject.SetActive(true);

		TweenAlpha.Begin( effectSprite.gameObject, fadeInTime, 1.0f );
		
		// A new start restarts the hold, so an older run does not end this one early.
		StopCoroutine( "StopDamage" );
		StartCoroutine( "StopDamage", opacityTime );
	}

	void OnDisable()
	{
		// Disabling stops the coroutine, so this hides the sprite and deactivates instead.
		if(coroutinePlaying)
		{
			if(effectSprite != null)
				effectSprite.alpha = 0.0f;
			gameObject.SetActive(false);
			
			coroutinePlaying = false;
		}
	}

	IEnumerator StopDamage( float waitTime )
	{
		coroutinePlaying = true;
		// The hold overlaps the fade-in: with the defaults, the fade-out starts at 1.0 s and
		// deactivation follows at 1.2 s.
		yield return new WaitForSeconds( waitTime );
		
		StopEffect();
		
		yield return new WaitForSeconds( fadeOutTime );
		coroutinePlaying = false;
		gameObject.SetActive( false );
	}
}
