/*
 * Contract for windows that UiManager opens and closes through Show and Hide.
 */
using UnityEngine;

public abstract class UiBase : MonoBehaviour {

    public abstract void Show();
    public abstract void Hide();
}
