using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the scene that Unity would load: every script placed on its object and joined to the others
/// as the editor would, the templates, the pool and the labels. Engine.Load then wakes it.
/// </summary>
public static class Scene
{
    /// <summary>The objects that the screen lists as open when active.</summary>
    public static readonly string[] Panels = { "Home", "Level-Panel", "Success", "Fail", "InfoPanel", "RatePanel", "QuitPanel", "RemoveAdsPopup", "SkipLevelPopUp", "ContinueCanvas", "Promo", "IapLoading" };

    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        var g = new GameObject(name, types);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    static GameObject At(this GameObject g, float x, float y)
    {
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Off(this GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, Action onClick = null)
    {
        var button = Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null) button.onClick.AddListener(() => onClick());
        return button;
    }

    static SpriteRenderer Sprite(GameObject g, float width, float height)
    {
        var renderer = g.AddComponent<SpriteRenderer>();
        renderer.size = new Vector2(width, height);
        return renderer;
    }

    /// <summary>Sets a private serialized field, as the editor does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static LevelData LoadLevels(string path)
    {
        var data = ScriptableObject.CreateInstance<LevelData>();
        var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        data.levelData = JsonSerializer.Deserialize<LevelData>(File.ReadAllText(path), options).levelData;
        return data;
    }

    public static void Build()
    {
        LevelData levels = LoadLevels(Path.Combine(AppContext.BaseDirectory, "Data.json"));
        var sprites = new Dictionary<string, Sprite>();
        Func<string, Sprite> art = n => sprites.TryGetValue(n, out Sprite s) ? s : sprites[n] = new Sprite { name = n };

        // Managers
        var gameManager = Add<GameManager>("GameManager");
        gameManager.distanceBetweenPlayingDot = 1.3f;
        gameManager.dotUpwardSpeed = 15f;
        Add<LevelManager>("LevelManager").levelInfo = levels;
        var eventManager = Add<EventManager>("EventManager");
        var uiManager = Add<UIManager>("UIManager");
        var fade = Make("Fade", null, typeof(Image), typeof(FadeManager));
        fade.GetComponent<FadeManager>().imageBlack = fade.GetComponent<Image>();
        var pool = Add<PoolManager>("PoolManager");
        var sound = Add<SoundManager>("SoundManager");
        sound.audioSourceList = new List<SoundManager.AudioSourceDetail>();
        foreach (string n in new[] { "Button", "Arrow_Push", "Arrow_Collide", "Success" })
            sound.audioSourceList.Add(new SoundManager.AudioSourceDetail { name = n, audioSource = Add<AudioSource>(n + " sound", sound.transform) });
        Add<TimerManager>("TimerManager");
        Add<LevelLockManager>("LevelLockManager");
        Add<AdController>("AdController");
        Add<AdNetworkManager>("AdNetworkManager");
        Add<AppsFlyerMethods>("AppsFlyerMethods");
        Add<GAMethods>("GAMethods");
        Add<TenjinController>("TenjinController");
        Add<GDPRConsentManager>("GDPRConsentManager");
        var input = Add<InputManager>("InputManager");
        var quit = Add<QuitManager>("QuitManager");
        var panels = Add<PanelSwitch>("PanelSwitch");
        var effect = Add<RotatorEffect>("RotatorEffect");
        var language = Add<LanguageManager>("LanguageManager");
        var levelRelated = Add<LevelRelatedControl>("LevelRelatedControl");
        var purchase = Add<PurchaseHandler>("PurchaseHandler");
        var iPhoneX = Add<iPhoneXSupport>("iPhoneXSupport");
        var camera = Make("Main Camera", null, typeof(Camera), typeof(CameraSetting)).At(0, 0);
        camera.tag = "MainCamera";

        // Play field
        var rotator = Add<DotRotator>("Rotator");
        rotator.gameObject.At(0, 1.5f);
        var trigger = rotator.gameObject.AddComponent<CircleCollider2D>();
        trigger.radius = 1;
        trigger.isTrigger = true;
        var circle = Make("Circle", rotator.transform);
        circle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        rotator.rendererRotator = Sprite(circle, 4, 4);
        Sprite(Make("Flash", rotator.transform), 4, 4).color = rotator.initialColor;
        var stack = Add<DotStack>("Stack");
        var arch = Add<CurveArch>("Arch");
        arch.gameObjectInNormalCondition = Make("ArchNormal", arch.transform);
        arch.gameObjectInStrachedCondition = Make("ArchStretched", arch.transform);
        var arrowsLeft = Make("ArrowsLeft", null, typeof(TextMesh), typeof(Renderer), typeof(Sorting)).At(0, -3.5f);
        rotator.arrowsLeft = arrowsLeft.GetComponent<TextMesh>();
        rotator.leftArrows = arrowsLeft;
        var levelText = Make("LevelText", null, typeof(TextMesh), typeof(Renderer), typeof(CurrentLevelNumber), typeof(Sorting)).At(0, 4).Off();
        eventManager.LevelText = levelText;
        effect.LevelText = levelText;
        var tapToPlay = Label("TapToPlay", null).gameObject.Off();
        input.tapToPlay = tapToPlay;

        var arrow = Make("Arrow", null, typeof(ArrowPrefeb)).Off();
        arrow.tag = "Arrow";
        rotator.rendererArrow = Sprite(arrow, 0.1f, 1.2f);
        var shot = arrow.GetComponent<ArrowPrefeb>();
        shot.boxCollider2D = arrow.AddComponent<BoxCollider2D>();
        shot.boxCollider2D.size = new Vector2(0.06f, 1.2f);
        shot.circleCollider2D = arrow.AddComponent<CircleCollider2D>();
        shot.circleCollider2D.radius = 0.15f;
        shot.circleCollider2D.offset = new Vector2(0, -0.45f);
        shot.childTransform = Make("ArrowSprite", arrow.transform).transform;
        var dummy = Make("ArrowDummy", null, typeof(DummyArrowControl), typeof(ArrowBouncerControl)).Off();
        dummy.tag = "ArrowDummy";
        Sprite(dummy, 0.1f, 1.2f);
        shot.ArrowDummy = dummy;
        var hit = Make("HitAnimation", null).Off();
        Sprite(hit, 1, 1);
        hit.AddComponent<HitAnimationControl>();
        shot.hitAnimation = hit;
        pool.poolingObjDetailList.Add(new PoolManager.PoolingObjDetail
        {
            key = "Dot", poolingObjWithSameKey = new List<GameObject> { arrow }, poolSize = 20
        });

        // Home
        var home = Add<HomePanel>("Home");
        var play = Button("Play", home.transform, panels.OnPlayClickHome);
        play.gameObject.AddComponent<Zoom>();
        play.transform.localScale = 1.5f * Vector3.one;
        language.PlayText = Label("PlayText", play.transform);
        var noAds = Button("NoAds", home.transform);
        language.NoAdsText = Label("NoAdsText", noAds.transform);
        var follow = Button("Follow", home.transform);
        follow.onClick.AddListener(follow.gameObject.AddComponent<SocialButton>().OnInstagramFollwButtonPressed);
        language.RankText = Label("RankText", follow.transform);
        var rate = Button("Rate", home.transform, panels.RateToDirectAppStore);
        language.RateText = Label("RateText", rate.transform);
        var infoButton = Button("Info", home.transform, home.OnClickInfo);
        var settings = Button("Settings", home.transform);
        settings.onClick.AddListener(settings.gameObject.AddComponent<settingsButtonControl>().SettingsButtonPressed);
        var soundButton = Button("Sound", settings.transform);
        var soundImage = soundButton.gameObject.AddComponent<SoundImageManager>();
        soundImage.soundButton = soundButton;
        soundImage.SoundActive = art("sound-on");
        soundImage.SoundDeActive = art("sound-off");
        soundButton.image.sprite = soundImage.SoundActive;
        soundButton.onClick.AddListener(soundImage.onSoundButtonPress);
        var restore = Button("Restore", settings.transform);
        language.RestorePurchaseText = Label("RestorePurchaseText", restore.transform);
        home.Title = Make("Title", home.transform);
        var leaderBoard = Button("LeaderBoard", home.transform);
        home.shareButton = Button("Share", home.transform).gameObject;
        var newLevels = Make("NewLevels", home.transform);
        language.new_levels_add_text = Label("new_levels_add_text", newLevels.transform);
        var promo = Make("Promo", home.transform, typeof(PopUpThings), typeof(CircleCollider2D)).At(0, 40);
        var promoClose = Make("PromoClose", promo.transform, typeof(PopUpThings1), typeof(CircleCollider2D)).At(3, 0);
        foreach (GameObject g in new[] { promo, promoClose }) g.GetComponent<CircleCollider2D>().isTrigger = true;
        var popUp = promo.GetComponent<PopUpThings>();
        var popUp1 = promoClose.GetComponent<PopUpThings1>();
        popUp.Play = popUp1.Play = home.playButton = play.gameObject;
        popUp.Rate = popUp1.Rate = home.rateButton = rate.gameObject;
        popUp.NewLevel = popUp1.NewLevel = newLevels;
        popUp.RemoveApps = popUp1.RemoveApps = home.removeAddsButton = purchase.btnNoAds = noAds.gameObject;
        popUp.LeaderBoard = popUp1.LeaderBoard = home.leaderBoard = leaderBoard.gameObject;
        purchase.btnRestore = restore.gameObject;

        // The no-ads popup and the store's purchase button
        var removeAds = Make("RemoveAdsPopup", null, typeof(RemoveAds), typeof(NoAdsViewControl)).Off();
        noAds.onClick.AddListener(() => removeAds.SetActive(true));
        var iapLoading = Make("IapLoading", removeAds.transform, typeof(rotateLoading)).Off();
        Set(purchase, "iapLoading", iapLoading);
        var buy = Button("Buy", removeAds.transform);
        var store = buy.gameObject.AddComponent<IAPButton>();
        store.productId = "com.belvotec.twistyarrow.removegameads";
        buy.onClick.AddListener(() => { iapLoading.SetActive(true); store.Purchase(); });
        store.onPurchaseComplete += p => { purchase.OnPurchaseComplete(p); removeAds.GetComponent<RemoveAds>().SuccessfulyRemoved(); };
        store.onPurchaseFailed += purchase.OnPurchaseFailed;
        restore.onClick.AddListener(store.Restore);
        Button("CloseRemoveAds", removeAds.transform, () => removeAds.SetActive(false));

        // Level select: the grid and the wheel
        var levelPanel = Make("Level-Panel", null, typeof(Image), typeof(LevelPanelControl));
        language.Levels_text = Label("Levels_text", levelPanel.transform);
        var grid = Make("Grid", levelPanel.transform, typeof(RectTransform), typeof(GridLayoutGroup), typeof(ButtonCreateAndControl));
        Make("Spacer", grid.transform);
        var gridButton = Button("GridButton", grid.transform);
        gridButton.gameObject.AddComponent<ButtonControl>();
        Label("Text", gridButton.transform);
        var gridControl = grid.GetComponent<ButtonCreateAndControl>();
        gridControl.ButtonLevel = gridButton;
        gridControl.numberOfLevels = levels.levelData.Count;
        gridControl.normalButtonImage = art("done");
        gridControl.CurrentLevelImage = art("current");
        gridControl.lockLevelImage = art("locked");
        gridControl.currentLevelTextColor = Color.green;
        var wheelButton = Button("WheelButton", null);
        wheelButton.gameObject.Off();
        var setup = wheelButton.gameObject.AddComponent<ButtonSetup>();
        setup.myButton = wheelButton;
        setup.myText = Label("Text", wheelButton.transform).gameObject;
        setup.myLock = Make("Lock", wheelButton.transform);
        var wheel = Add<ButtonGenerationScript>("Wheel", levelPanel.transform);
        wheel.gameObject.At(0, -20);
        wheel.levelButton = wheelButton.gameObject;
        wheel.parentPanel = Make("WheelButtons", wheel.transform, typeof(SwipeLevelsScript));
        wheel.totalLevels = levels.levelData.Count;
        wheel.radius = 3;
        Button("Back", levelPanel.transform, panels.OnBackButtonPressed);

        // Success and Fail
        var success = Add<SuccessPanel>("Success");
        language.success_panel_AWESOME = Label("success_panel_AWESOME", success.transform);
        success.textMaxLevelCrossed = Label("SuccessLevel", success.transform);
        language.success_panel_next = Label("success_panel_next", Button("Next", success.transform, panels.OnPlayClickSuccess).transform);
        language.success_panel_change_level = Label("success_panel_change_level", Button("SuccessChangeLevel", success.transform, panels.OnPlayClickHome).transform);
        var homeSuccess = Button("HomeSuccess", success.transform, panels.OnBackButtonPressed);
        var fail = Add<FailPanel>("Fail");
        language.fail_panel_OOPS = Label("fail_panel_OOPS", fail.transform);
        fail.currentLevel = Label("FailLevel", fail.transform);
        language.fail_panel_replay = Label("fail_panel_replay", Button("Replay", fail.transform, panels.OnPlayClickFail).transform);
        language.fail_panel_change_level = Label("fail_panel_change_level", Button("FailChangeLevel", fail.transform, panels.OnPlayClickHome).transform);
        var homeFail = Button("HomeFail", fail.transform, panels.OnBackButtonPressed);
        var skipPopUp = Make("SkipLevelPopUp", fail.transform).Off();
        var skip = Button("Skip", fail.transform, () => skipPopUp.SetActive(true));
        levelRelated.skipLevelPopUp = skipPopUp;
        Button("YesPlease", skipPopUp.transform, levelRelated.onYesPlease);
        language.cancel_text = Label("cancel_text", Button("NoThanks", skipPopUp.transform, levelRelated.onNoThanks).transform);

        // Info, rate, quit, continue
        var info = Add<InfoPanelControl>("InfoPanel");
        language.aGameBytext = Label("aGameBytext", info.transform);
        info.txtVersion = Label("Version", info.transform);
        info.btnManageGDPRConsent = Button("ManageConsent", info.transform);
        var closeInfo = Button("CloseInfo", info.transform, panels.OnHomeFromInfo);
        var ratePanel = Add<RatePopUpControl>("RatePanel");
        language.rate_panel_dialouge = Label("rate_panel_dialouge", ratePanel.transform);
        language.rate_panel_yes = Label("rate_panel_yes", Button("RateYes", ratePanel.transform, ratePanel.rateYes).transform);
        language.rate_panel_no = Label("rate_panel_no", Button("RateNo", ratePanel.transform, ratePanel.rateNo).transform);
        var quitPanel = Make("QuitPanel", null).Off();
        quit.quitPanel = quitPanel;
        Button("QuitYes", quitPanel.transform, quit.onQuitYes);
        Button("QuitNo", quitPanel.transform, quit.onQuitNo);
        var continueCanvas = Make("ContinueCanvas", null, typeof(Canvas), typeof(ContinueCanvasControl)).Off();
        language.continue_text = Label("continue_text", continueCanvas.transform);
        continueCanvas.GetComponent<ContinueCanvasControl>().CounterText = Label("Counter", continueCanvas.transform);
        Button("Watch", continueCanvas.transform, rotator.ResetGameToPreviousSettings);
        language.skip_text = Label("skip_text", Button("SkipContinue", continueCanvas.transform, rotator.GameOverRunFromButton).transform);
        language.tap_to_play = tapToPlay.GetComponent<Text>();
        rotator.continueCanvas = shot.continueCanvas = continueCanvas.GetComponent<Canvas>();
        panels.continueCanvas = levelPanel.GetComponent<LevelPanelControl>().continueCanvas = continueCanvas;
        panels.infoPanel = home.infoPanel = info.gameObject;
        panels.ratePanel = ratePanel.gameObject;

        uiManager.listOfPanels = new List<UIManager.PanelDetail>();
        foreach (var (key, panel) in new[] { ("Home", home.gameObject), ("Level", levelPanel), ("Success", success.gameObject), ("Fail", fail.gameObject),
            ("Info", info.gameObject), ("Rate", ratePanel.gameObject) })
            uiManager.listOfPanels.Add(new UIManager.PanelDetail { key = key, panel = panel });

        iPhoneX.infoButton = infoButton;
        iPhoneX.AudioButton = soundButton;
        iPhoneX.infoCancelButton = closeInfo;
        iPhoneX.HomeFail = homeFail;
        iPhoneX.HomeSuccess = homeSuccess;
        iPhoneX.skipButton = skip;
        iPhoneX.levelPanel = levelPanel.GetComponent<Image>();
    }
}
