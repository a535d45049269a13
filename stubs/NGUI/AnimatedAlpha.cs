// Stand-in for NGUI's AnimatedAlpha (NGUI 2.x): applies its alpha to its widget (or, standing in for a panel, to the widgets under it).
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
		UIWidget own = GetComponent<UIWidget>();
		UIWidget[] widgets = own != null ? new UIWidget[] { own } : GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets)
		{
			widget.alpha = alpha;
		}
	}
}
