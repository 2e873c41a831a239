using CnControls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Builds the scenes and prefabs as their scene files would hold them.
public static class Scenes
{
    public static void Start(string scene)
    {
        Application.productName = "Game";
        Application.version = "1.0";
        Application.identifier = "com.example.game";
        Host.Scene("startScene", StartScene);
        Host.Scene("LoadLevelScreen", LoadLevelScreen);
        Host.Scene("level1", Level1);
        Host.Load(scene);
        Host.Frame(1 / 60f);
    }

    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.SetParent(parent?.transform);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Go(name, parent).AddComponent<T>();

    static Button Button(string name, GameObject parent, Object target = null, string method = null)
    {
        var button = Add<Button>(name, parent);
        if (target != null) button.onClick.AddPersistentListener(target, method);
        return button;
    }

    static GameObject Labelled(string buttonName, string textName, GameObject parent, Object target = null, string method = null)
    {
        var button = Button(buttonName, parent, target, method).gameObject;
        Add<TextMeshProUGUI>(textName, button);
        return button;
    }

    static void Kept()
    {
        Add<MyPlayerSettings>("MyPlayerSettings");
        Add<ads>("ads");
    }

    static void StartScene()
    {
        var ui = Add<UIButtons>("Main Camera");
        ui.gameObject.AddComponent<Camera>();
        ui.shopPanel = ShopPanel();
        ui.settingsPanel = SettingsPanel();
        ui.aboutPanel = AboutPanel();
        ui.levelPanel = LevelPanel();
        Kept();
        Add<LocalizationManager>("LocalizationManager");
        var play = Button("playButton", null, ui, "LoadLevelScene").gameObject;
        play.AddComponent<Image>();
        var label = play.AddComponent<buttonPrefab>();
        label.Text = "Play";
        label.ButtonText = Add<Text>("playButtonText", play);
        label.ButtonImage = new Sprite { name = "playSprite" };
        foreach (var (name, method) in new[] { ("levelsButton", "openSelectLevelPanel"), ("shopButton", "openShopPanel"),
            ("freeCoinsButton", "getFreeCoinsButton"), ("coinsButton", "getShopCoins"), ("settingsButton", "openSettingsPanel"),
            ("aboutButton", "openAboutPanel"), ("rateButton", "rateGame"), ("quitButton", "Quit") })
            Button(name, null, ui, method);
        var rate = Add<rateCanvas>("RateCanvas");
        Add<TextMeshProUGUI>("MessageRateCanvasText", rate.gameObject);
        Labelled("RateNowButton", "RateNowText", rate.gameObject, rate, "Rate");
        Labelled("LateRateButton", "LateRateText", rate.gameObject, rate, "closeRateMessage");
    }

    static void LoadLevelScreen()
    {
        Add<Camera>("Main Camera");
        Add<MyPlayerSettings>("MyPlayerSettings");
        Add<LevelButton>("level1Button");
    }

    static void Level1()
    {
        var camera = Add<Camera>("Main Camera").gameObject;
        camera.transform.position = new Vector3(0, 1.6f, -10);
        camera.AddComponent<sceneCamera>();
        var ui = camera.AddComponent<UIButtons>();
        ui.pausePanel = PausePanel();
        ui.DeadPanelCanvas = DeadPanelCanvas();
        ui.shopPanel = ShopPanel();
        ui.settingsPanel = SettingsPanel();
        Kept();
        Go("player");
        var door = Go("door", null, 20);
        door.tag = "CameraObstacles";
        door.AddComponent<door>();
        door.AddComponent<Renderer>().size = new Vector3(1, 3, 1);
        var monster = Go("monster", null, 5);
        monster.AddComponent<Ai_monster_2>();
        var body = Go("monsterBody", monster, 5);
        body.AddComponent<Collider>().isTrigger = true;
        body.AddComponent<HealfCollider>();
        var gun = Go("gun", null, 5);
        gun.tag = "gun";
        gun.AddComponent<Collider>();

        var up = Add<upPanel>("upPanel");
        Button("weaponsButton", up.gameObject, up, "openWeaponsScrollPanel");
        up.weaponsScrollPanel = Go("weaponsScrollPanel", up.gameObject);
        Button("gunButton", up.weaponsScrollPanel).gameObject.AddComponent<gunButtons>();
        up.weaponsScrollPanel.SetActive(false);
        Button("pauseButton", up.gameObject, ui, "Pause");
        Add<shoting>("fireButton", up.gameObject);
        Go("joystick", up.gameObject, 100, 100).AddComponent<SimpleJoystick>();
        Add<Text>("fpsText", up.gameObject).gameObject.AddComponent<FpsCounter>();

        var hint = Add<closeSelfPanel>("hintPanel");
        Button("hintResumeButton", hint.gameObject, hint, "Resume");
        Button("hintRestartButton", hint.gameObject, hint, "Restart");
        var completed = Add<UIButtons>("LevelCompletedPanel");
        completed.levelCompletedPanel = completed.gameObject;
        completed.shopPanel = ShopPanel();
        Button("closeLevelCompletedButton", completed.gameObject, completed, "closeLevelCompletedPanel");
        completed.gameObject.SetActive(false);
    }

    static GameObject PausePanel()
    {
        var panel = Go("PausePanel");
        foreach (var name in new[] { "closePausePanelButton", "resumePausePanelButton", "restartPausePanelButton", "ExitPausePanelButton" })
            Button(name, panel);
        return Host.Prefab(panel);
    }

    static GameObject DeadPanelCanvas()
    {
        var dead = Add<deadPanel>("DeadPanelCanvas");
        var panel = dead.gameObject;
        dead.BlackScreen = Go("BlackScreen", panel);
        Add<Image>("BlackImage", dead.BlackScreen);
        Add<TextMeshProUGUI>("diedScreenText", panel);
        var buttons = dead.ButtonsPanel = Go("ButtonsPanel", panel);
        Add<TextMeshProUGUI>("diedPanelText", buttons);
        dead.reviveHereButton = Labelled("reviveHereButton", "reviveHereButtonText", buttons, dead, "reviveHere");
        dead.revivesCount = Add<Text>("revivesCount", dead.reviveHereButton);
        dead.reviveFreeButton = Labelled("reviveFreeButton", "reviveFreeButtonText", buttons, dead, "reviveFree");
        Add<Image>("reviveFreeImageButton", dead.reviveFreeButton);
        Labelled("RestartLevelDeathPanelButton", "restartLevelText", buttons);
        Labelled("optionsButton", "optionsButtonText", buttons, dead, "openSettingsPanel");
        Labelled("ExitLevelDeathPanelButton", "exitButtonText", buttons);
        Button("closeDeathPanelButton", buttons);
        dead.settingsPanel = SettingsPanel();
        dead.localizationManager = LocalizationPrefab();
        return Host.Prefab(panel);
    }

    static GameObject ShopPanel() => Host.Prefab(Add<ShopManager>("ShopPanel").gameObject);

    static GameObject LocalizationPrefab() => Host.Prefab(Add<LocalizationManager>("LocalizationManager").gameObject);

    static GameObject SettingsPanel()
    {
        var ui = Add<UIButtons>("SettingsPanel");
        ui.settingsPanel = ui.gameObject;
        Button("closeSettingsButton", ui.gameObject, ui, "closeSettingsPanel");
        foreach (var (name, language) in new[] { ("englishButton", "en"), ("russianButton", "ru") })
        {
            var button = Button(name, ui.gameObject);
            var change = button.gameObject.AddComponent<changeLanguage>();
            change.language = language;
            button.onClick.AddPersistentListener(change, "setLanguage");
        }
        return Host.Prefab(ui.gameObject);
    }

    static GameObject AboutPanel()
    {
        var about = Add<aboutPanel>("AboutPanel");
        Add<TextMeshProUGUI>("aboutPanelText", about.gameObject);
        Add<TextMeshProUGUI>("aboutMainText", about.gameObject);
        Button("closeAboutButton", about.gameObject, about, "closeAboutPanel");
        about.localizationManager = LocalizationPrefab();
        return Host.Prefab(about.gameObject);
    }

    static GameObject LevelPanel()
    {
        var ui = Add<UIButtons>("LevelPanel");
        ui.levelPanel = ui.gameObject;
        Button("closeLevelPanelButton", ui.gameObject, ui, "closeSelectLevelPanel");
        Add<LevelButton>("level1Button", ui.gameObject);
        return Host.Prefab(ui.gameObject);
    }
}
