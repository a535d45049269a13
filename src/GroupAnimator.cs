using UnityEngine;

/// <summary>
/// Animation state of a character made of several animated parts. Unity does not run here, so it only keeps
/// the name of the animation the parts play.
/// </summary>
public class GroupAnimator : MonoBehaviour
{
	[SerializeField]
	private string currentAnimation = string.Empty;

	/// <summary>
	/// Plays the animation; the same one keeps playing without a restart.
	/// </summary>
	public void SetAnimation(string animationName)
	{
		if (currentAnimation == animationName)
		{
			return;
		}

		SetAnimationForce(animationName);
	}

	/// <summary>
	/// Plays the animation from its start, even when it is the current one.
	/// </summary>
	public void SetAnimationForce(string animationName)
	{
		currentAnimation = animationName;
	}

	public string GetAnimation()
	{
		return currentAnimation;
	}
}
