/*
 * Drives the menu buttons and the in-level panels. It opens the shop, settings, about and
 * level-select prefabs, loads scenes, and runs the pause and death panels. On Start it resets the
 * time scale, clones the pause and death panel prefabs, hooks their child buttons by name to
 * Resume, Restart and Exit, and hides them until Pause or deathPanel shows them. Pause freezes
 * Time.timeScale at 0 and Resume puts it back to 1, and losing app focus pauses a live player
 * outside the start and level-select scenes. Closing the level-completed panel banks the kill
 * coins, then either plays an interstitial and waits for it or opens the shop at once.
 */
using System.Collections;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIButtons : MonoBehaviour
{
    /// <summary>
    /// Starts as the pause prefab and becomes the live clone in getPausePanel; if it is null the
    /// scene has no pause menu and focus loss never pauses.
    /// </summary>
    public GameObject pausePanel;
    private GameObject thisShopPanel;
    public GameObject levelPanel;
    public GameObject shopPanel;
    public GameObject settingsPanel;
    public GameObject levelCompletedPanel;
    /// <summary>
    /// Like pausePanel, swapped for its clone in getDeathpanel; deathPanel assumes that clone
    /// exists.
    /// </summary>
    public GameObject DeadPanelCanvas;
    public GameObject aboutPanel;
    private string sceneName;


    // Use this for initialization
    void Start()
    {
        // Time.timeScale is global and survives scene loads, so a reload after Pause or the death
        // panel would stay frozen without this.
        Time.timeScale = 1;

        sceneName = SceneManager.GetActiveScene().name;

        getPausePanel();

        getDeathpanel();
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            // Auto-pause is skipped on the start and level-select screens, which have no gameplay
            // to freeze.
            if (!SceneManager.GetActiveScene().name.Equals("startScene"))
            {
                if (!SceneManager.GetActiveScene().name.Equals("LoadLevelScreen"))
                {
                    // Requiring health above zero keeps the pause menu from opening over the death
                    // screen.
                    if (pausePanel != null && MyPlayerSettings.instance.playerHealth > 0)
                    {
                        Pause();
                    }
                }
            }
        }
    }

    public void rateGame()
    {
        MyPlayerSettings.instance.RateUrl();
    }

    public void getFreeCoinsButton()
    {
        // Sets a static ShopManager value before the shop is spawned; getShopCoins uses 22
        // instead.
        ShopManager.defaultItem = 21;
        Instantiate(shopPanel);
    }

    public void getShopCoins()
    {
        ShopManager.defaultItem = 22;
        Instantiate(shopPanel);
    }

    public void openAboutPanel()
    {
        Instantiate(aboutPanel);
    }

    public void closeSettingsPanel()
    {
        settingsPanel.SetActive(false);
    }

    public void openSettingsPanel()
    {
        Instantiate(settingsPanel);
    }

    public void LoadLevelScene()
    {
        SceneManager.LoadScene("LoadLevelScreen");
    }

    public void openShopPanel()
    {
        Instantiate(shopPanel);
    }

    void getDeathpanel()
    {
        if (DeadPanelCanvas != null)
        {
            // Keeps the clone, not the prefab, so later SetActive calls affect the panel on
            // screen.
            DeadPanelCanvas = Instantiate(DeadPanelCanvas);

            // GameObject.Find only returns active objects, so the buttons are looked up while the
            // clone is still active, and it is hidden only afterwards; both Exit and close lead to
            // Exit.
            GameObject.Find("RestartLevelDeathPanelButton").GetComponent<Button>().onClick
                .AddListener(() => { Restart(); });
            GameObject.Find("ExitLevelDeathPanelButton").GetComponent<Button>().onClick
                .AddListener(() => { Exit(); });
            GameObject.Find("closeDeathPanelButton").GetComponent<Button>().onClick
                .AddListener(() => { Exit(); });
            DeadPanelCanvas.SetActive(false);
        }
    }

    void getPausePanel()
    {
        if (pausePanel != null)
        {
            pausePanel = Instantiate(pausePanel);

            GameObject.Find("closePausePanelButton").GetComponent<Button>().onClick
                .AddListener(() => { Resume(); });
            GameObject.Find("resumePausePanelButton").GetComponent<Button>().onClick
                .AddListener(() => { Resume(); });
            GameObject.Find("restartPausePanelButton").GetComponent<Button>().onClick
                .AddListener(() => { Restart(); });
            GameObject.Find("ExitPausePanelButton").GetComponent<Button>().onClick
                .AddListener(() => { Exit(); });
            pausePanel.SetActive(false);
        }
    }

    public void deathPanel()
    {
        // Saves the camera for a revive reload, which restores it in sceneCamera.Start.
        sceneCamera thisCamera = GetComponent<sceneCamera>();
        MyPlayerSettings.instance.riviveCameraPosition = transform.position;
        MyPlayerSettings.instance.CameraOffsetX = thisCamera.CameraOffsetX;
        MyPlayerSettings.instance.CameraOffsetY = thisCamera.CameraOffsetY;
        MyPlayerSettings.instance.CameraOffsetZ = thisCamera.CameraOffsetZ;
        DeadPanelCanvas.SetActive(true);
    }


    public void Pause()
    {
        // Scaled time stops, so physics, Update deltas and WaitForSeconds pause with it.
        Time.timeScale = 0f;
        pausePanel.SetActive(true);
        // If the weapons scroll panel is open, a static upPanel flag is raised for it to hide.
        if (upPanel.isWeaponsScrollPanelActive)
            upPanel.hideWeaponsScrollPanel = true;
    }

    public void Resume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    public void Restart()
    {
        pausePanel.SetActive(false);
        // Clearing SetRivive makes the reload a fresh start; deadPanel.revive sets it to true for
        // a revive instead.
        MyPlayerSettings.instance.SetRivive = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Exit()
    {
        MyPlayerSettings.instance.deletePlayerSettingsPrefab();
        SceneManager.LoadScene("startScene");
    }

    public void closeSelectLevelPanel()
    {
        levelPanel.SetActive(false);
    }

    public void openSelectLevelPanel()
    {
        Instantiate(levelPanel);
    }

    public void closeLevelCompletedPanel()
    {
        // GetInt gives 0 for an unset key, so a first win saves just the kill coins; with 120
        // saved and 30 earned, 150 is stored.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + MyPlayerSettings.instance.monstersKillsCoins);
        PlayerPrefs.Save();
        levelCompletedPanel.SetActive(false);

        // Respects the ad cooldown and needs a loaded interstitial.
        if (!MyPlayerSettings.instance.AdsDisabled && ads.nextAdsshowingTime <= Time.time &&
            Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            ads.INTERSTITIALFinished = false;

            Appodeal.show(Appodeal.INTERSTITIAL, "levelCompletedPanel");


            // Started by name, so the method must keep the name showShop.
            StartCoroutine("showShop");
        }
        else
        {
            Instantiate(shopPanel);
        }
    }


    /// <summary>
    /// Polls every half second until the ad code sets INTERSTITIALFinished, then opens the shop.
    /// </summary>
    private IEnumerator showShop()
    {
        while (!ads.INTERSTITIALFinished)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (ads.INTERSTITIALFinished)
        {
            // Restarts the ad cooldown from now: at Time.time 100 with adsInterval 60, the next
            // interstitial is allowed from 160.
            ads.nextAdsshowingTime = Time.time + ads.adsInterval;
            Instantiate(shopPanel);
        }
    }
}
