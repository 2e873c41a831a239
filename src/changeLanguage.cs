using UnityEngine;

// A language button: stores its language, reloads the strings and tells the open panels.
public class changeLanguage : MonoBehaviour
{
    public delegate void ClickAction();
    public static event ClickAction OnClicked;

    public string language;

    public void setLanguage()
    {
        PlayerPrefs.SetString("language", language);
        PlayerPrefs.Save();
        LocalizationManager.instance.loadLanguage();
        if (OnClicked != null) OnClicked();
    }
}
