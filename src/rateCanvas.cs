/*
 * Shows the rating prompt with localized texts. Rate opens the rating URL and then destroys the
 * prompt, while closeRateMessage only destroys it.
 */
using TMPro;
using UnityEngine;

public class rateCanvas : MonoBehaviour
{
    private TextMeshProUGUI MessageText;
    private TextMeshProUGUI LateRateText;
    private TextMeshProUGUI RateNowText;

    // Use this for initialization
    public void Start()
    {
        // The texts are found by name in Start, so setTranslate only works after Start has run and
        // needs these objects active then.
        MessageText = GameObject.Find("MessageRateCanvasText").GetComponent<TextMeshProUGUI>();
        LateRateText = GameObject.Find("LateRateText").GetComponent<TextMeshProUGUI>();
        RateNowText = GameObject.Find("RateNowText").GetComponent<TextMeshProUGUI>();

        setTranslate();
    }

    public void closeRateMessage()
    {
        Destroy(gameObject);
    }

    public void setTranslate()
    {
        MessageText.text = LocalizationManager.instance.MessageRateCanvasText;
        LateRateText.text = LocalizationManager.instance.LateRateText;
        RateNowText.text = LocalizationManager.instance.RateNowText;
    }

    public void Rate()
    {
        // The rating page opens before the prompt is destroyed at the end of the frame.
        MyPlayerSettings.instance.RateUrl();
        closeRateMessage();
    }
}
