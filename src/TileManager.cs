/*
 * Groups a tile's layer objects and material sets. On Awake it records the name of the object
 * three levels up the hierarchy and moves BottomTag to the shared depth from SettingManager.
 */
using UnityEngine;

[System.Serializable]
public class TileManager : MonoBehaviour {

    public Material[] BottomMaterial;
    public Material[] BottomTagMaterial;
    public Material[] MiddleMaterial;
    public Material[] UpperMaterial;
    public Material[] UpperLimitMaterial;

    public GameObject Bottom;
    public GameObject BottomTag;
    public GameObject Middle;
    public GameObject Upper;
    public GameObject UpperLimit;

    public GameObject EventObj;

    private string tilePlaceName = string.Empty;

    private void Awake()
    {

        if (string.IsNullOrEmpty(tilePlaceName))
        {
            // Walks exactly three parents up, so a tile needs at least three ancestors for Awake
            // to complete.
            Transform parentTm = this.transform.parent.parent.parent;
            tilePlaceName = parentTm.gameObject.name;
        }

        // Only z changes: x and y are kept, and z becomes bottomTagPositionZ, -150 by default.
        this.BottomTag.transform.localPosition = new Vector3(this.BottomTag.transform.localPosition.x, this.BottomTag.transform.localPosition.y, SettingManager.EtcObjectInstance().bottomTagPositionZ);
    }

}
