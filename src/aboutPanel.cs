/*
 * Fills the about panel with the app name, version and localized body text, and turns clicks on
 * links inside that text into actions. Awake makes sure a LocalizationManager exists before
 * reading from it. While enabled, the panel translates again each time changeLanguage raises
 * OnClicked. Link id_01 opens the rating URL, and id_02 closes the panel and opens the coin shop
 * through the Main Camera's UIButtons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class aboutPanel : MonoBehaviour, IPointerClickHandler
{
    private TextMeshProUGUI aboutPanelText;
    private TextMeshProUGUI aboutMainText;

    public Camera _camera;

    public GameObject localizationManager;

    private void Awake()
    {
        // setTranslate reads LocalizationManager.instance right below, so the manager must exist
        // first.
        if (LocalizationManager.instance == null) Instantiate(localizationManager);

        aboutPanelText = GameObject.Find("aboutPanelText").GetComponent<TextMeshProUGUI>();

        aboutMainText = GameObject.Find("aboutMainText").GetComponent<TextMeshProUGUI>();

        setTranslate();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops a hidden or destroyed panel from
        // being called on a language change.
        changeLanguage.OnClicked += setTranslate;
    }

    private void OnDisable()
    {
        changeLanguage.OnClicked -= setTranslate;
    }

    public void setTranslate()
    {
        aboutPanelText.text = Application.productName + " " + Application.version;
        aboutMainText.text = LocalizationManager.instance.aboutMainText;
    }

    public void closeAboutPanel()
    {
        Destroy(gameObject);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Returns -1 when the pointer is over no link; _camera maps the screen position onto the
        // text.
        var linkIndex = TMP_TextUtilities.FindIntersectingLink(aboutMainText, Input.mousePosition, _camera);

        if (linkIndex != -1)
        {
            var linkInfo = aboutMainText.textInfo.linkInfo[linkIndex];

            switch (linkInfo.GetLinkID())
            {
                case "id_01":
                    MyPlayerSettings.instance.RateUrl();
                    break;
                case "id_02":
                    // Destroy takes effect at the end of the frame, so the shop can still be
                    // opened in the same call.
                    closeAboutPanel();
                    GameObject.Find("Main Camera").GetComponent<UIButtons>().getShopCoins();
                    break;
            }
        }
    }
}
