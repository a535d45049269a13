/*
 * Localizes a UI label by filling in its text from a text ID, applying a font for the current
 * language and scaling the object per language. When the component is enabled, it fills unset
 * sizes from the English size and then runs Reset. Both Reset and CheckSettingFontSize choose a
 * size from ApplicationManager.forceLanguege.
 */
using UnityEngine;

public class LocalizationLabel : MonoBehaviour {

    [SerializeField]
    string textID = string.Empty;

    /// <summary>
    /// Each per-language value is used as a uniform x/y scale factor, not a point size; -1 marks it
    /// as unset.
    /// </summary>
    [SerializeField] float engSize = -1.0f;
    [SerializeField] float korSize = -1.0f;
    [SerializeField] float RsnSize = -1.0f;
    [SerializeField] float FrnSize = -1.0f;
    [SerializeField] float ThiSize = -1.0f;
    [SerializeField] float ChiSize = -1.0f;
    [SerializeField] float JpnSize = -1.0f;
    [SerializeField] float TurSize = -1.0f;
    [SerializeField] float SpaSize = -1.0f;

    void OnEnable()
    {
        // Only the French, Russian, Thai, Chinese, Japanese and Turkish sizes fall back to
        // engSize; Korean and Spanish stay at their own values, so a -1 there stays unset.
        if (FrnSize == -1.0f) FrnSize = engSize;
        if (RsnSize == -1.0f) RsnSize = engSize;
        if (ThiSize == -1.0f) ThiSize = engSize;
        if (ChiSize == -1.0f) ChiSize = engSize;
        if (JpnSize == -1.0f) JpnSize = engSize;
        if (TurSize == -1.0f) TurSize = engSize;

        // Runs after the fallbacks so Reset sees the filled-in sizes.
        Reset ();
    }

    /// <summary>
    /// Returns true when the current language has a size other than the -1 sentinel; English and
    /// any language not listed use engSize.
    /// </summary>
    public bool CheckSettingFontSize() {
        float check = -1.0f;
        switch (ApplicationManager.forceLanguege) {
            case ApplicationManager.E_Languege.French:
                check = FrnSize;
                break;
            case ApplicationManager.E_Languege.Korean:
                check = korSize;
                break;
            case ApplicationManager.E_Languege.Russian:
                check = RsnSize;
                break;
            case ApplicationManager.E_Languege.Thailand:
                check = ThiSize;
                break;
            case ApplicationManager.E_Languege.China:
                check = ChiSize;
                break;
            case ApplicationManager.E_Languege.Japan:
                check = JpnSize;
                break;
            case ApplicationManager.E_Languege.Turkey:
                check = TurSize;
                break;
            case ApplicationManager.E_Languege.Spain:
                check = SpaSize;
                break;
            default:
                check = engSize;
                break;
        }

        // A size of 0 counts as set here, yet Reset only applies sizes above 0, so such a label
        // keeps its scale.
        return check != -1.0f;
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset.
    /// </summary>
    public void Reset(){
        UILabel label = GetComponent<UILabel>();        
        // Without a UILabel on this object, nothing is changed, including the scale.
        if(label == null)   return;        
        // An empty textID keeps whatever text the label already has.
        if(string.IsNullOrEmpty(textID) == false){
            label.text = DBRoader.Instance.GetText(textID);
        }
        LocalizationManager.Instance.SetLocalFont(label);      

        // A language without a matching case, or a size of 0 or less, leaves localScale unchanged.
        // For example, korSize 1.2 gives a scale of (1.2, 1.2, 1).
        switch( ApplicationManager.forceLanguege ){
            case ApplicationManager.E_Languege.English:
                if(engSize > 0){
                    transform.localScale = new Vector3(engSize, engSize, 1f);
                }                
                break;

            case ApplicationManager.E_Languege.Korean:
                if(korSize > 0){
                    transform.localScale = new Vector3(korSize, korSize, 1f);
                }
                break;

            case ApplicationManager.E_Languege.Russian:
                if(RsnSize > 0){
                    transform.localScale = new Vector3(RsnSize, RsnSize, 1f);
                }
                break;

            case ApplicationManager.E_Languege.French:
                if(FrnSize > 0){
                    transform.localScale = new Vector3(FrnSize, FrnSize, 1f);
                }
                break;

            case ApplicationManager.E_Languege.Thailand:
                if(ThiSize > 0){
                    transform.localScale = new Vector3(ThiSize, ThiSize, 1f);
                }
                break;

            case ApplicationManager.E_Languege.China:
                if(ChiSize > 0){
                    transform.localScale = new Vector3(ChiSize, ChiSize, 1f);
                }
                break;

            case ApplicationManager.E_Languege.Japan:
                if(JpnSize > 0){
                    transform.localScale = new Vector3(JpnSize, JpnSize, 1f);
                }
                break;

            case ApplicationManager.E_Languege.Turkey:
                if(TurSize > 0){
                    transform.localScale = new Vector3(TurSize, TurSize, 1f);
                }
                break;

            case ApplicationManager.E_Languege.Spain:
                if(SpaSize > 0){
                    transform.localScale = new Vector3(SpaSize, SpaSize, 1f);
                }
                break;
        }
    }
}
