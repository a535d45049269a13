/*
 * Draws an on-screen button that toggles the player's view-flash objects. Awake takes the first
 * object tagged "Player" and, for any field not set in the inspector, finds its
 * ViewGroup/ViewFlash or ViewGroup/ViewFlash_X child. A click turns ViewFlash off if either object
 * is active, otherwise on, and always turns ViewFlash_X off.
 */
using UnityEngine;

public class EditModeManager : MonoBehaviour
{
    public GameObject viewFlash;
    public GameObject viewFlashX;
    
    bool viewOn;
    void Awake()
    {
        GameObject[] playerObj = GameObject.FindGameObjectsWithTag("Player");
        if (playerObj.Length == 0)
        {
            return;
        }
        GameObject javier = playerObj[0];
        if (viewFlash == null)
        {
            viewFlash = javier.transform.FindChild("ViewGroup/ViewFlash").gameObject;
        }
        if (viewFlashX == null)
        {
            viewFlashX = javier.transform.FindChild("ViewGroup/ViewFlash_X").gameObject;
        }
    }

    void OnGUI()
    {
        // Bottom-right corner, one eighth of each screen dimension: at 1920x1080 the button is
        // 240x135 at (1680, 945).
        Rect btnRect = new Rect(0, 0,Screen.width / 8, Screen.height/8);
        btnRect.x = Screen.width - btnRect.width;
        btnRect.y = Screen.height - btnRect.height;
        string msg = "ViewTiltOn";
        if (viewFlash == null)
        {
            return;
        }


        if (viewFlash.activeSelf || viewFlashX.activeSelf)
        {
            msg = "ViewTiltOff";
            viewOn = true;
        }
        else
        {
            viewOn = false;
        }


        if (GUI.Button(btnRect, msg))
        {
            if (viewOn)
            {
                viewFlash.SetActive(false);
            }
            else
            {
                viewFlash.SetActive(true);
            }
            viewFlashX.SetActive(false);
        }
    }
}
