using UnityEngine;

/// <summary>
/// Per-language assets and font in an inspector-editable form.
/// </summary>
[System.Serializable]
public class LocalizationData
{
    public ApplicationManager.E_Languege eLanguage;
    public string selectTextId;//for GoogleFu
    public UIAtlas[] AtlasArrays;// external atlas
    public Texture2D[] textureArray;// external texture
    public UIFont font;// UI Font
    public bool isActive = true;
}
