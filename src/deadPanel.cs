/*
 * Runs the death screen: it localizes its texts, fades in a black overlay, then after a delay
 * freezes time and shows the revive buttons. A player with a stored revive count gets a button
 * that spends one. Otherwise a free revive is offered, usable only when a rewarded video is
 * loaded. Both paths end in revive, which sets MyPlayerSettings.SetRivive and reloads the scene.
 * The free path first restores time, shows the ad and polls ads.RewardedVideoFinished.
 */
using System.Collections;
using AppodealAds.Unity.Api;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class deadPanel : MonoBehaviour
{
    public GameObject ButtonsPanel;
    public GameObject reviveHereButton;
    public GameObject reviveFreeButton;
    public Text revivesCount;
    private int thisRevives;

    public GameObject BlackScreen;
    public GameObject settingsPanel;

    private Image BlackImage;

    private TextMeshProUGUI diedScreenText; 
    private TextMeshProUGUI diedPanelText;
    private TextMeshProUGUI reviveHereButtonText;
    private TextMeshProUGUI restartLevelText;
    private TextMeshProUGUI reviveFreeButtonText;
    private TextMeshProUGUI optionsButtonText;
    private TextMeshProUGUI exitButtonText;
    private Image reviveImage;

    public GameObject localizationManager;

    private void Awake()
    {
        // Every string in setTranslate comes from LocalizationManager.instance, so it is created
        // before any lookup.
        if (LocalizationManager.instance == null) Instantiate(localizationManager);
        
        // GameObject.Find only sees active objects, so these children must be active when Awake
        // runs.
        diedScreenText = GameObject.Find("diedScreenText").GetComponent<TextMeshProUGUI>();
        diedPanelText = GameObject.Find("diedPanelText").GetComponent<TextMeshProUGUI>();
        reviveHereButtonText = GameObject.Find("reviveHereButtonText").GetComponent<TextMeshProUGUI>();
        restartLevelText = GameObject.Find("restartLevelText").GetComponent<TextMeshProUGUI>();
        reviveFreeButtonText = GameObject.Find("reviveFreeButtonText").GetComponent<TextMeshProUGUI>();
        optionsButtonText = GameObject.Find("optionsButtonText").GetComponent<TextMeshProUGUI>();
        exitButtonText = GameObject.Find("exitButtonText").GetComponent<TextMeshProUGUI>();

        reviveImage = GameObject.Find("reviveFreeImageButton").GetComponent<Image>();

        setTranslate();
    }

    public void setTranslate()
    {

        diedScreenText.text = LocalizationManager.instance.diedPanelText;
        diedPanelText.text = LocalizationManager.instance.diedPanelText;
        reviveHereButtonText.text = LocalizationManager.instance.reviveHereButtonText;
        restartLevelText.text = LocalizationManager.instance.restartLevelText;
        reviveFreeButtonText.text = LocalizationManager.instance.reviveFreeButtonText;
        optionsButtonText.text = LocalizationManager.instance.optionsButtonText;
        exitButtonText.text = LocalizationManager.instance.exitButtonText;

        
    }

    // Use this for initialization
    private void Start()
    {
        // GetInt returns 0 for a missing key, so a player who never stored revives takes the
        // free-revive branch.
        thisRevives = PlayerPrefs.GetInt("13");

        // Only one revive button stays visible: the counted one when at least one revive is
        // stored, the ad one otherwise.
        if (thisRevives < 1)
        {
            reviveHereButton.gameObject.SetActive(false);
            if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
            {
                // enable
                reviveFreeButton.GetComponent<Button>().interactable = true;
                setTryFreeButtonInteractible(true);
            }
            else
            {
                // disable
                setTryFreeButtonInteractible(false);
                reviveFreeButton.GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            reviveFreeButton.gameObject.SetActive(false);
            revivesCount.text = thisRevives.ToString();
        }
        // The buttons stay hidden until showButtonsPanel's delay ends.
        ButtonsPanel.SetActive(false);

        // Both coroutines run together: the fade takes about 1.3 s, and the buttons appear after
        // 2.5 s with ads on or 1.0 s with ads off.
        StartCoroutine(Panel());

        StartCoroutine(showButtonsPanel());
    }

    IEnumerator Panel()
    {
        BlackImage = BlackScreen.GetComponentInChildren<Image>();
        BlackImage.color = new Color(BlackImage.color.r, BlackImage.color.g, BlackImage.color.b,
            0);

        // Adds 0.7 alpha per second, so reaching 0.9 takes about 1.3 s. Unscaled time keeps it
        // going after the buttons freeze time.
        while (BlackImage.color.a < 0.9f)
        {
            BlackImage.color = new Color(BlackImage.color.r, BlackImage.color.g, BlackImage.color.b,
                BlackImage.color.a + 0.7f * Time.unscaledDeltaTime);
            yield return null;
        }
    }

    IEnumerator showButtonsPanel()
    {
        float time;
        if (!MyPlayerSettings.instance.AdsDisabled)
        {
            time = 2.5f;
        }
        else
        {
            time = 1.0f;
        }

        // WaitForSeconds counts scaled time, so this wait must finish before timeScale drops to 0
        // below.
        yield return new WaitForSeconds(time);

        // Freezing time here is why Panel uses unscaled time and reviveFree sets timeScale back to
        // 1.
        Time.timeScale = 0f;
        ButtonsPanel.SetActive(true);
    }

    void setTryFreeButtonInteractible(bool result)
    {
        if (result)
        {
            reviveFreeButton.GetComponent<Button>().interactable = true;
            reviveImage.color = new Color(1f, 1f, 1f, 1f);
            reviveFreeButtonText.color = new Color(0.294f, 0.812f, 0.592f, 1);
        }
        else
        {
            reviveFreeButton.GetComponent<Button>().interactable = false;
            // The disabled look dims both the image and the text to 0.38 alpha; the enabled look
            // uses full alpha with the same text tint.
            reviveImage.color = new Color(1f, 1f, 1f, 0.38f);
            reviveFreeButtonText.color = new Color(0.294f, 0.812f, 0.592f, 0.38f);
        }
    }

    public void reviveHere()
    {
        // The button is shown only when the count is at least 1, so with 3 stored it shows and
        // saves 2 before reloading.
        revivesCount.text = (thisRevives - 1).ToString();
        PlayerPrefs.SetInt("13", thisRevives - 1);
        PlayerPrefs.Save();

        revive();
    }

    public void openSettingsPanel()
    {
        Instantiate(settingsPanel);
    }

    public void reviveFree()
    {
        // Cleared before the ad so that an earlier completion cannot trigger a revive at once.
        ads.RewardedVideoFinished = false;
        // The polling coroutine waits in scaled time and would never resume at timeScale 0.
        Time.timeScale = 1;
        StartCoroutine("RewardedVideoTryFreeResult");

        Appodeal.show(Appodeal.REWARDED_VIDEO, "reviveFree");
    }

    void showRewardedVideo()
    {
        Appodeal.show(Appodeal.REWARDED_VIDEO,"showRewardedVideo");
    }

    private IEnumerator RewardedVideoTryFreeResult()
    {
        while (!ads.RewardedVideoFinished)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (ads.RewardedVideoFinished)
        {
            revive();
        }
    }

    public void revive()
    {
        // Marks the reload as a revive; the camera was saved by UIButtons.deathPanel, and
        // UIButtons.Restart clears this flag.
        MyPlayerSettings.instance.SetRivive = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void OnEnable()
    {
        changeLanguage.OnClicked += setTranslate;
    }

    private void OnDisable()
    {
        changeLanguage.OnClicked -= setTranslate;
    }
}
