using UnityEngine;

// Holds the UI strings of the language stored in PlayerPrefs "language", read from
// Resources/Localization. The first instance is kept across scenes.
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    public string aboutMainText;
    public string diedPanelText, reviveHereButtonText, restartLevelText, reviveFreeButtonText, optionsButtonText, exitButtonText;
    public string MessageRateCanvasText, LateRateText, RateNowText;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            loadLanguage();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void loadLanguage()
    {
        string language = PlayerPrefs.GetString("language", "en");
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Localization/" + language).text, this);
    }
}
