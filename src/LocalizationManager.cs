/*
 * Picks the language-specific font, textures and sprite atlases for UI widgets, and maps language
 * indexes between the full language enum and the languages active in this build. Init registers
 * the singleton and loads per-language entries from the serialized database. Every asset lookup
 * then goes through GetLocalizationData, which falls back to an English entry built from the
 * serialized English assets. The Set methods read ApplicationManager.forceLanguege each time they
 * run, so a widget only follows a language change when set again. The index helpers and
 * GetTextArray share one rule: a language is listed if it is active or lies past the end of the
 * loaded list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

///<summary>
/// Description : 언어에 따른 데이터 처리
///</summary>
public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// Index into the per-language atlas array: BUTTON is 0 and LOADING is 1, while MAX (2) is the
    /// shortest array SetLocalAtlas accepts.
    /// </summary>
    public enum E_AtlasType
    {
        BUTTON,
        LOADING,
        MAX
    }
    /// <summary>
    /// Substrings looked for in a sprite's current atlas name to choose which atlas slot replaces
    /// it; the button name is tested first.
    /// </summary>
    private const string btnAtlasNameFormat = "AtlasTextImageBtn";
    private const string loadingAtlasNameFormat = "AtlasTextImageLoading";
    [SerializeField]
    private LocalizationDB localDB;
    /// <summary>
    /// Stays null until Init finds a database; GetTextArray and the asset lookups check for that
    /// and fall back to English or the fixed three-language list.
    /// </summary>
    private List<LocalizationData> localDataList;

    [SerializeField]
    UIAtlas[] AtlasArray_Eng; // 영어  
    [SerializeField]
    Texture2D[] textureArray_Eng; // 영어 뉴스판넬
    [SerializeField]
    UIFont fontEng; // 영어 폰트

    /// <summary>
    /// Set only by Init, so Instance is null until some Init call has run.
    /// </summary>
    static LocalizationManager instance_;
    public static LocalizationManager Instance
    {
        get { return instance_; }
    }
    static void Load(GameObject go)
    {
        instance_ = go.GetComponent<LocalizationManager>();
    }
    public void Init()
    {
        Load(gameObject);

        if (localDB == null)
        {
            return;
        }

        localDataList = localDB.GetLocalDataList();
    }

    /// <summary>
    /// Key값 => value값 변환
    /// 사용이유 : 게임은 9개의 언어를 지원하나 실제 빌드에서는 5개의언어만 사용
    ///         빌드판에 맞춰 DataKey of Value를 맞춰주기 위함
    /// </summary>
    public int GetActiveLanguegeValueFromLoadData(int value)
    {
        // localDataList holds one entry per language in enum order; a language past its end counts
        // as active, as GetTextArray lists it.
        int max = 9;
        // Counts listed languages up to and including index value, minus one, which is value's
        // position in the array GetTextArray returns. Example: with 0 active, 1 inactive, 2 and 3
        // active, value 3 counts languages 0, 2 and 3 and returns 2. A value of 9 or more runs the
        // whole loop and yields the last position.
        int visibleTotalValue = -1;

        for (int i = 0; i < max; i++)
        {
            if (localDataList.Count <= i || localDataList[i].isActive)
            {
                visibleTotalValue++;
            }

            if (i == value)
            {
                break;
            }
        }

        if (visibleTotalValue < 0)
        { // Key를 찾지 못했거나 빌드판에 존재하지 않는 Key값이 들어오면 Value 0을 반환
            return 0;
        }

        return visibleTotalValue;
    }

    /// <summary>
    /// Inverse of GetActiveLanguegeValueFromLoadData: turns a position in the listed languages back
    /// into the enum value. In the example above, position 2 gives language 3, and any position
    /// past the list's end gives English.
    /// </summary>
    public ApplicationManager.E_Languege GetActiveLanguegeEnumValue(int value)
    {
        List<ApplicationManager.E_Languege> languageList = new List<ApplicationManager.E_Languege>();
        int max = 9;

        for (int i = 0; i < max; i++)
        {
            if (localDataList.Count <= i || localDataList[i].isActive)
            {
                languageList.Add((ApplicationManager.E_Languege)i);
            }
        }

        if (languageList.Count <= value)
        {
            return ApplicationManager.E_Languege.English;
        }

        return languageList[value];
    }

    /// <summary>
    /// 월드 Draw시 언어설정에 대해 활성화 고려
    /// </summary>
    public string[] GetTextArray()
    {
        int max = 9;
        List<string> textlist = new List<string>();

        if (localDataList == null)
        { // 예외 상황처리 3개언어 with Id
            string korStringSelectTextId  = "S_S_10"; 
            string engStringSelectTextId  = "S_S_9";
            string jpnStringSelectTextId  = "S_S_6";
            Utility.LogError("Error State force 3 language!!!");
            return new string[]{DBRoader.Instance.GetText(korStringSelectTextId),
                                DBRoader.Instance.GetText(engStringSelectTextId),
                                DBRoader.Instance.GetText(jpnStringSelectTextId)};
        }

        string strText = null;

        for (int i = 0; i < max; i++)
        {
            // data num == MAX 
            if (localDataList.Count > i)
            {
                strText = DBRoader.Instance.GetText(localDataList[i].selectTextId);
            }
            else
            {
                // Languages past the loaded entries have no select text id, so their enum name is
                // used as the label.
                strText = ((ApplicationManager.E_Languege)i).ToString();
            }

            // A label is built for every index but added only for listed languages, which keeps
            // the array aligned with the two index helpers.
            if (localDataList.Count <= i || localDataList[i].isActive)
            {
                textlist.Add(strText);
            }
        }

        return textlist.ToArray();
    }
    //-------------------------------------------------------------------------
    private LocalizationData GetLocalizationData(ApplicationManager.E_Languege eLanguage)
    {
        // ## 언어 초기화
        LocalizationData localData = null;
        if (localDataList != null)
        {
            // With duplicate entries for one language, the last one wins.
            localData = localDataList.LastOrDefault(t => t.eLanguage.Equals(eLanguage));
        }
        // A language without an entry, or no loaded data at all, gets a new English entry built
        // from the serialized English assets on every such call.
        if (localData == null)
        {
            localData = new LocalizationData();
            localData.eLanguage = ApplicationManager.E_Languege.English;
            localData.AtlasArrays = AtlasArray_Eng;
            localData.textureArray = textureArray_Eng;
            localData.font = fontEng;
        }

        return localData;
    }
    //-------------------------------------------------------------------------
    private UIFont GetLocalFont(ApplicationManager.E_Languege eLanguage)
    {
        // Without loaded data the serialized English font is used, as GetLocalizationData does.
        UIFont localFont = fontEng;

        if (localDataList != null)
        {
            LocalizationData localData = GetLocalizationData(eLanguage);
            if (localData != null)
            {
                localFont = localData.font;
            }
        }

        return localFont;
    }

    private Texture2D[] GetLocalTextureArray(ApplicationManager.E_Languege eLanguage)
    {
        // Unlike the font, textures and atlases come back null when nothing is loaded, which the
        // Set methods log as an error.
        Texture2D[] localTexture = null;


        if (localDataList != null)
        {
            LocalizationData localData = GetLocalizationData(eLanguage);
            if (localData != null)
            {
                localTexture = localData.textureArray;
            }
        }

        return localTexture;
    }

    private UIAtlas[] GetLocalAtlasArray(ApplicationManager.E_Languege eLanguage)
    {
        UIAtlas[] localUIAtlas = null;


        if (localDataList != null)
        {
            LocalizationData localData = GetLocalizationData(eLanguage);
            if (localData != null)
            {
                localUIAtlas = localData.AtlasArrays;
            }
        }

        return localUIAtlas;
    }
    //-------------------------------------------------------------------------
    public void SetLocalFont(UILabel uiLabel)
    {
        if (uiLabel == null)
        {
            return;
        }
        uiLabel.font = GetLocalFont(ApplicationManager.forceLanguege);
    }

    public void SetLocalTexture(UITexture texture)
    {
        if (texture == null)
        {
            Utility.LogError("Texture Null");
            return;
        }

        Texture2D[] LoadTextures = GetLocalTextureArray(ApplicationManager.forceLanguege);
        if (LoadTextures == null || LoadTextures.Length == 0)
        {
            Utility.LogError("Not Setting LocalizationManager Texture Array");
            return;
        }

        for (int i = 0; i < LoadTextures.Length; i++)
        {
            // Matching is by asset name. The widget's current texture must already have the name
            // of one in the localized array, and it is swapped for that asset. With no match the
            // widget is left as it is.
            if (texture.mainTexture.name.Equals(LoadTextures[i].name))
            {
                texture.mainTexture = LoadTextures[i];
                return;
            }
        }
        return;
    }

    public void SetLocalAtlas(UISprite sprite)
    {
        if (sprite == null) {
            Utility.LogError("Sprite Null");
            return;
        }
        UIAtlas[] uiAtlasArray = GetLocalAtlasArray(ApplicationManager.forceLanguege);
        // One atlas is needed per E_AtlasType slot, so fewer than two entries stops here.
        if(uiAtlasArray == null || uiAtlasArray.Length < (int)E_AtlasType.MAX) {
            Utility.LogError("Not Setting LocalizationManager Prefab Array");
            return;
        }

        E_AtlasType e_atlasType = E_AtlasType.BUTTON;

        if (sprite.atlas.name.Contains(btnAtlasNameFormat)) {
            e_atlasType = E_AtlasType.BUTTON;
        }
        else if (sprite.atlas.name.Contains(loadingAtlasNameFormat)) {
            e_atlasType = E_AtlasType.LOADING;
        }
        else
        {
            Utility.LogError("Not Type Atlas Local Format");
            return;
        }
        // The slot index follows enum order, so the button atlas must sit at 0 and the loading
        // atlas at 1; MakePixelPerfect then resizes the sprite for the new atlas.
        sprite.atlas = uiAtlasArray[(int)e_atlasType];
        sprite.MakePixelPerfect();
    }
}
