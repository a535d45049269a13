// Stand-in for NGUI's AnimatedAlpha (NGUI 2.x): applies its alpha to the widgets under it (standing in for their panel).
using UnityEngine;

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	private void Awake()
	{
		Update();
	}

	private void Update()
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = alpha;
		}
	}
}
