/*
 * Builds the app's overlay UI (upgrade window, evaluation-period window, battery panel, optional
 * debug panel, menu popup and loading panel) under the scene object tagged "MainCanvas". It
 * rebuilds them each time the singleton sees a scene load. UIData keeps one serialized data object
 * per panel: each Create method points that object at a fresh instance, and UIData.Update drives
 * their per-frame logic once InitializeAll has finished. MenuPopupData shows queued popups one at
 * a time, moving to the next when one is hidden. EvaluationPeriodWindowData shows license messages
 * with an optional auto-hide countdown. BatteryPanelData mirrors the battery state from
 * SecurityWrapperService and raises the low-battery warning through the menu popup.
 */
using Security;
using DalviRelWrapper;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first instance to wake does the setup and rebuilds the panels on scene loads; any later
/// instance on another GameObject destroys itself in Awake.
/// </summary>
public class UIData : MonoSingleton<UIData>
{
    [SerializeField]
    private GameObject UiRoot;
    [SerializeField]
    private UpgradeRequiredWindowData mUpgradeRequiredWindowData;
    [SerializeField]
    private EvaluationPeriodWindowData mEvaluationPeriodWindowData;
    [SerializeField]
    private BatteryPanelData mBatteryPanelData;
    [SerializeField]
    private MenuPopupData _menuPopupData;
    [SerializeField]
    private LoadingPanelData _loadingPanelData;
    /// <summary>
    /// Gates both creation and per-frame update of the debug panel, and only matters in debug
    /// builds or the editor.
    /// </summary>
    [SerializeField]
    private bool enableDebugPanel;
    [SerializeField]
    public DebugPanelData mDebugPanelData;

    /// <summary>
    /// Prefabs are loaded from Resources on first use and cached, so later scene rebuilds only
    /// instantiate them.
    /// </summary>
    private GameObject upgradeWindowPrefab = null;
    private GameObject menuPopupPrefab = null;
    private GameObject mainInformationPrefab = null;
    private GameObject evaluationPeriodPrefab = null;
    private GameObject batteryPanelPrefab = null;
    private GameObject debugPanelPrefab = null;
    private GameObject loadingPanelPrefab = null;

    /// <summary>
    /// Set by InitializeAll and cleared by ClearAll; while false, Update skips every panel.
    /// </summary>
    private bool _needUpdatePanels = false;

    public UpgradeRequiredWindowData UpgradeRequiredWindowData { get { return mUpgradeRequiredWindowData; } }
    public MenuPopupData MenuPopupData { get { return _menuPopupData; } }
    public EvaluationPeriodWindowData EvaluationPeriodWindowData { get { return mEvaluationPeriodWindowData; } }
    public BatteryPanelData BatteryPanelData { get { return mBatteryPanelData; } }
    public DebugPanelData DebugPanelData { get { return mDebugPanelData; } }
    public LoadingPanelData LoadingPanelData { get { return _loadingPanelData; } }

    public override void Awake()
    {
        if (!MonoSingleton<UIData>.IsSingletonInitialized)
        {
            base.Awake();
            if (mDontDestroy)
                DontDestroyOnLoad(gameObject);

            // Builds the panels for the scene already loaded when Awake runs, labelled level 0
            // whatever its build index.
            InitializeAll(0);

            SceneManager.sceneLoaded += (scene, mode) =>
            {
                // Only the live singleton rebuilds, so a replaced instance whose handler is still
                // subscribed does nothing.
                if (this == MonoSingleton<UIData>.Singleton)
                    InitializeAll(scene.buildIndex);
            };
        }
        else if (gameObject != MonoSingleton<UIData>.GetSingleton().gameObject)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Null checks let this run before anything has been built. The loading panel is not destroyed
    /// here; CreateLoadingPanel replaces it.
    /// </summary>
    public void ClearAll()
    {
        if (mUpgradeRequiredWindowData.Ui != null && mUpgradeRequiredWindowData.Ui.Root != null)
            Destroy(mUpgradeRequiredWindowData.Ui.Root);

        if (mEvaluationPeriodWindowData.Ui != null && mEvaluationPeriodWindowData.Ui.Root != null)
            Destroy(mEvaluationPeriodWindowData.Ui.Root);

        if (mBatteryPanelData.Ui != null && mBatteryPanelData.Ui.Root != null)
            Destroy(mBatteryPanelData.Ui.Root);

        if (_menuPopupData.Ui != null && _menuPopupData.Ui.gameObject != null)
            Destroy(_menuPopupData.Ui.gameObject);

        if (mDebugPanelData.Ui != null && mDebugPanelData.Ui.Root != null)
            Destroy(mDebugPanelData.Ui.Root);

        _needUpdatePanels = false;
    }

    public void Update()
    {
        if (!_needUpdatePanels) return;

        mUpgradeRequiredWindowData.Update();
        mEvaluationPeriodWindowData.Update();
        mBatteryPanelData.Update();

        // Uses the same build condition and flag as creation, so it never updates a debug panel
        // that was not created.
        if ((Debug.isDebugBuild || Application.isEditor) && enableDebugPanel)
            mDebugPanelData.Update();

        ShotsEmulatorController.Update();
    }

    /// <summary>
    /// Needs a GameObject tagged MainCanvas in every loaded scene, because each Create method
    /// parents to UiRoot.transform. The canvas is looked up again after clearing because it belongs
    /// to the new scene.
    /// </summary>
    private void InitializeAll(int level)
    {
        ClearAll();
        UiRoot = GameObject.FindGameObjectWithTag("MainCanvas");

        CreateUpgradeWindow(level);
        CreateEvaluationPeriodWindow(level);
        CreateBatteryPanel(level);
        if (Debug.isDebugBuild || Application.isEditor)
            CreateDebugPanel(level);
        CreateMenuPopup(level);
        CreateLoadingPanel(level);

        // Set last, so Update only starts ticking panels once every Create call has returned.
        _needUpdatePanels = true;
    }

    private void CreateUpgradeWindow(int level)
    {
        if (upgradeWindowPrefab == null)
            upgradeWindowPrefab = Resources.Load("Prefabs/UpgradeRequiredWindow", typeof(GameObject)) as GameObject;

        GameObject window = Instantiate(upgradeWindowPrefab, UiRoot.transform);
        if (window != null)
        {
            window.transform.SetParent(UiRoot.transform);
            // Instantiate adds "(Clone)" to the name, so the level-2 build is named
            // "UpgradeRequiredWindow(Clone) Level:2".
            window.name = window.name + " Level:" + level;
            mUpgradeRequiredWindowData.Ui = window.GetComponent<UpgradeRequiredWindowUI>();
            // Storing the root lets ClearAll destroy the window on the next rebuild.
            mUpgradeRequiredWindowData.Ui.Root = window;
        }
    }

    private void CreateMenuPopup(int level)
    {
        if (menuPopupPrefab == null)
            menuPopupPrefab = Resources.Load("Prefabs/MenuPopup", typeof(GameObject)) as GameObject;

        GameObject popup = Instantiate(menuPopupPrefab, UiRoot.transform);
        if (popup != null)
        {
            popup.transform.SetParent(UiRoot.transform);
            popup.name = popup.name + " Level:" + level;
            // Only the component is kept; ClearAll destroys the popup through Ui.gameObject.
            _menuPopupData.Ui = popup.GetComponent<MenuPopupUI>();
        }
    }

    private void CreateEvaluationPeriodWindow(int level)
    {
        if (evaluationPeriodPrefab == null)
            evaluationPeriodPrefab = Resources.Load<GameObject>("Prefabs/EvaluationPeriodWindow");

        GameObject window = Instantiate(evaluationPeriodPrefab, UiRoot.transform);
        if (window != null)
        {
            window.transform.SetParent(UiRoot.transform);
            window.name = window.name + " Level:" + level;
            mEvaluationPeriodWindowData.Ui = window.GetComponent<EvaluationPeriodWindowUI>();
            mEvaluationPeriodWindowData.Ui.Root = window;
            // Listeners are added to the newly instantiated buttons and route clicks to the data
            // object, which outlives each instance.
            mEvaluationPeriodWindowData.Ui.BackgroundButton.onClick.AddListener(mEvaluationPeriodWindowData.OnBackgroundButtonClicked);
            mEvaluationPeriodWindowData.Ui.RegisterDeviceButton.onClick.AddListener(mEvaluationPeriodWindowData.OnRegisterDeviceButtonClicked);
        }
    }

    private void CreateBatteryPanel(int level)
    {
        if (batteryPanelPrefab == null)
            batteryPanelPrefab = Resources.Load("Prefabs/BatteryPanel", typeof(GameObject)) as GameObject;

        GameObject panel = Instantiate(batteryPanelPrefab, UiRoot.transform);
        if (panel != null)
        {
            panel.transform.SetParent(UiRoot.transform);
            RectTransform rectTransform = panel.transform as RectTransform;
            // Offset (-100, -25) is applied relative to the anchors set in the prefab.
            rectTransform.anchoredPosition = new Vector2(-100f, -25f);
            panel.name = panel.name + " Level:" + level;
            mBatteryPanelData.Ui = panel.GetComponent<BatteryPanelUI>();
            mBatteryPanelData.Ui.Root = panel;
        }
    }

    private void CreateDebugPanel(int level)
    {
        if (!enableDebugPanel) return;

        if (debugPanelPrefab == null)
            debugPanelPrefab = Resources.Load("Prefabs/DebugPanel", typeof(GameObject)) as GameObject;

        GameObject panel = Instantiate(debugPanelPrefab, UiRoot.transform);
        if (panel == null) return;

        panel.name = panel.name + " Level:" + level;
        // Fresh inspector structures on every build keep the previous scene's parsed values from
        // carrying over.
        mDebugPanelData.MMSDataStruct = new MMSDataStructForInspector();
        mDebugPanelData.MMSDataStruct.mFeatureFlags = new MMSFeatureFlagsForInspector();
        mDebugPanelData.Ui = panel.GetComponent<DebugPanelUI>();
        mDebugPanelData.Ui.Root = panel;
        // A missing key reads as 0, so the override defaults to off.
        mDebugPanelData.OverrideMMSData = PlayerPrefs.GetInt("OverrideMMS", 0) > 0;

        string mmsData = PlayerPrefs.GetString("MMSData", string.Empty);
        string defaultMmsData = PlayerPrefs.GetString("DefaultMMSData", string.Empty);

        // If parsing fails, the saved key is deleted so the next build does not retry the same
        // data.
        try
        {
            if (!string.IsNullOrEmpty(mmsData))
            {
                mDebugPanelData.MMSDataStruct.FromString(mmsData);
                mDebugPanelData.MMSDataStruct.mFeatureFlags.SetBitArray(mDebugPanelData.MMSDataStruct.FeatureFlags);
            }
        }
        catch (System.Exception ex)
        {
            AppLog.Log("Exception: " + ex.Message, true);
            PlayerPrefs.DeleteKey("MMSData");
        }

        // A saved default wins. Only when neither a saved default nor saved MMS data exists is the
        // bundled "defaultmmsdata" text asset parsed. With saved MMS data and no saved default,
        // the default struct is left as it is.
        try
        {
            if (!string.IsNullOrEmpty(defaultMmsData))
            {
                mDebugPanelData.DefaultMMSDataStruct.FromString(defaultMmsData);
                mDebugPanelData.DefaultMMSDataStruct.mFeatureFlags.SetBitArray(mDebugPanelData.DefaultMMSDataStruct.FeatureFlags);
            }
            else if (string.IsNullOrEmpty(mmsData))
            {
                TextAsset textAsset = Resources.Load<TextAsset>("defaultmmsdata");
                var cloudLicenseXml = new XmlDocument();
                cloudLicenseXml.LoadXml(textAsset.text);
                // Reads the text of the MembershipInfo child of the XML root element.
                string miXmlContents = cloudLicenseXml.DocumentElement.SelectSingleNode("MembershipInfo").InnerText;
                mDebugPanelData.DefaultMMSDataStruct.FromString(miXmlContents);
                mDebugPanelData.DefaultMMSDataStruct.mFeatureFlags.SetBitArray(mDebugPanelData.DefaultMMSDataStruct.FeatureFlags);
            }
        }
        catch (System.Exception ex)
        {
            AppLog.Log("Exception: " + ex.Message, true);
            PlayerPrefs.DeleteKey("DefaultMMSData");
        }

        // These run after the MMS structures are filled in, even if both parse attempts failed.
        mDebugPanelData.LoadEmulatorValues();
        mDebugPanelData.SignOnEvents();
        mDebugPanelData.LoadSavedSettings();
    }

    private void CreateLoadingPanel(int level)
    {
        // The old loading panel is destroyed here rather than in ClearAll, so each rebuild leaves
        // one instance.
        if (_loadingPanelData.LoadingPanelUi != null && _loadingPanelData.LoadingPanelUi.gameObject != null)
            Destroy(_loadingPanelData.LoadingPanelUi.gameObject);

        if (loadingPanelPrefab == null)
            loadingPanelPrefab = Resources.Load("Prefabs/LoadingPanel", typeof(GameObject)) as GameObject;

        GameObject panel = Instantiate(loadingPanelPrefab, UiRoot.transform);
        if (panel != null)
        {
            panel.transform.SetParent(UiRoot.transform);
            panel.name = panel.name + " Level:" + level;
            _loadingPanelData.LoadingPanelUi = panel.GetComponent<LoadingPanelUi>();
            // The new loading panel starts hidden.
            _loadingPanelData.Hide();
        }
    }
}

[System.Serializable]
public class MenuPopupData
{
    [System.Serializable]
    public struct MenuPopupButton
    {
        public string ButtonHeader;
        public System.Action ButtonHandler;
    }

    /// <summary>
    /// Parameters for one popup; Buttons stays null when the string overload of Show is used.
    /// </summary>
    public struct MenuPopupParams
    {
        public string Header;
        public string Content;
        public float ShowButtonsDelay;
        public bool AutoHide;
        public List<MenuPopupButton> Buttons;
    }

    public MenuPopupUI Ui;

    /// <summary>
    /// First in, first out: only the dequeued head is on screen, and the rest wait for HidePopup.
    /// </summary>
    private Queue<MenuPopupParams> _popupQueue = new Queue<MenuPopupParams>();

    public void Show(string header, string content, float showButtonsDelay = 0f, bool autoHide = false)
    {
        _popupQueue.Enqueue(new MenuPopupParams()
        {
            Header = header,
            Content = content,
            ShowButtonsDelay = showButtonsDelay,
            AutoHide = autoHide
        });
        ShowPopup();
    }

    /// <summary>
    /// Puts a new menu popup to the queue and calls Show if can.
    /// </summary>
    public void Show(MenuPopupParams menuPopupParams)
    {
        _popupQueue.Enqueue(menuPopupParams);
        ShowPopup();
    }

    /// <summary>
    /// Tries to Show new popup. Shows if have no messages yet.
    /// Otherwise just appends new menu popup to the queue
    /// </summary>
    private void ShowPopup()
    {
        // While the popup object is active in the hierarchy, a popup is treated as showing and the
        // new entry just waits in the queue.
        if (Ui.gameObject.activeInHierarchy) return;

        ShowNextMessage();
    }

    /// <summary>
    /// Method gets next popup params and shows it or returns if not have params
    /// </summary>
    private void ShowNextMessage()
    {
        // With an empty queue nothing happens, and the popup keeps whatever state Hide left it in.
        if (_popupQueue.Count > 0)
        {
            Ui.Show();

            var nextMessage = _popupQueue.Dequeue();
            Ui.FillLabels(nextMessage.Header, nextMessage.Content);

            // After ShowButtonsDelay seconds, an auto-hide entry is dismissed, which also advances
            // the queue. Otherwise CreateButtons receives HidePopup as its callback.
            Ui.RunActionAfterDelay(() =>
            {
                //If don't need show buttons just hide popup
                if (nextMessage.AutoHide) HidePopup();
                else
                {
                    Ui.CreateButtons(nextMessage.Buttons, HidePopup);
                }
            }, nextMessage.ShowButtonsDelay);
        }
    }

    /// <summary>
    /// Hides and then chains: with queue [A, B], hiding A shows B, and hiding B leaves the popup
    /// hidden.
    /// </summary>
    public void HidePopup()
    {
        Ui.Hide();
        ShowNextMessage();
    }
}

/// <summary>
/// Class for store any data for evaluation period window
/// </summary>
[System.Serializable]
public class EvaluationPeriodWindowData
{
    public EvaluationPeriodWindowUI Ui;
    public System.Action OnRegisterDeviceClick;

    /// <summary>
    /// Seconds left before auto-hide; negative means expired.
    /// </summary>
    private float _delayTime; //Hide view Timer
    /// <summary>
    /// Stops Update from calling Hide again on every frame once the countdown has run out. Before
    /// the first Show it is false while _delayTime is 0, so the first Update hides the window.
    /// </summary>
    private bool _isHidden;

    /// <summary>
    /// Kept so the background click knows whether the message is blocking.
    /// </summary>
    private STSWMMSValidationResultType _validationResult;

    /// <param name="license">license with info</param>
    /// <param name="delay">sometimes window must be displayed until user push button</param>
    public void Show(DalviRelSW.MMSLicense license, float delay = 5f)
    {
        // A license arriving while the window is visible is dropped, not queued. A missing header
        // or body shows nothing.
        if (Ui.Root.activeSelf) return;
        if (string.IsNullOrEmpty(license.Body) || string.IsNullOrEmpty(license.Header)) return;
        _isHidden = false;

        _validationResult = license.ValidationResult;
        Ui.Root.SetActive(true);

        // A positive delay starts the auto-hide countdown that Update runs; any other keeps the
        // window until a button hides it.
        _delayTime = delay > 0f ? delay : float.PositiveInfinity;

        Ui.Header.text = license.Header;
        Ui.WarningText.text = license.Body;

        // The register button is shown only for the device-not-registered block result.
        Ui.RegisterDeviceButton.gameObject.SetActive(license.ValidationResult == STSWMMSValidationResultType.STSW_VALIDATION_DEVICE_NOT_REGISTERED_BLOCK);
    }

    public void Hide()
    {
        _isHidden = true;
        Ui.Root.SetActive(false);
        // Keeps the countdown expired so Update does not hide the window again.
        _delayTime = -0.1f;
    }

    public void Update()
    {
        // Runs every frame even while hidden. With delay 5, Hide fires on the first frame after
        // about 5 s; with infinity, subtracting keeps it infinite.
        _delayTime -= Time.deltaTime;

        if (_delayTime < 0f && !_isHidden)
            Hide();
    }

    public void OnBackgroundButtonClicked()
    {
        // For a blocking result the background click is ignored, so the window closes only through
        // the register button.
        if (_validationResult == STSWMMSValidationResultType.STSW_VALIDATION_DEVICE_NOT_REGISTERED_BLOCK)
            return;

        Hide();
    }

    public void OnRegisterDeviceButtonClicked()
    {
        // If no DeviceRegistrationView exists in the scene, the window is just hidden.
        DeviceRegistrationView deviceRegistrationView = Object.FindObjectOfType<DeviceRegistrationView>();
        if (deviceRegistrationView != null)
            deviceRegistrationView.Show(true);

        Hide();
    }
}

/// <summary>
/// Class for store any data for battery panel
/// </summary>
[System.Serializable]
public class BatteryPanelData
{
    public BatteryPanelUI Ui;

    /// <summary>
    /// Makes the low-battery popup appear once per drop; it is rearmed only when the level rises
    /// above 20%.
    /// </summary>
    private bool _isWarningShowed = false;

    /// <summary>
    /// Seconds spent connected with the license checked; reset whenever that stops.
    /// </summary>
    private float _waitTime;
    private NumericDisplayStatic _numericDisplayStatic;
    private bool _showPanel = true;
    /// <summary>
    /// Grace period before low-level checks start. IncreaseWaitTimeFor adds to it and nothing here
    /// lowers it again.
    /// </summary>
    private float _timeToCheckBattery = 5.0f;

    public void IncreaseWaitTimeFor(float addTime)
    {
        _timeToCheckBattery += addTime;
    }

    public void Update()
    {
        if (Ui == null)
        {
            return;
        }

        // While disconnected or unlicensed, the panel is hidden and the timer reset, so the grace
        // period restarts on reconnect.
        if (!SecurityWrapperService.Instance.IsConnected || !SecurityWrapperService.Instance.IsLicenseChecked)
        {
            Ui.Root.SetActive(false);
            Ui.gameObject.SetActive(false);
            _waitTime = 0.0f;
            return;
        }

        float batteryPercent = SecurityWrapperService.Instance.BoxBatteryPercent;
        Ui.BatteryLevel.value = batteryPercent / 100.0f;
        // The slider takes 0–1, while the text is clamped to 0–100 and rounded: 7.6 shows "8%",
        // 130 shows "100%", -5 shows "0%".
        Ui.BatteryPercentage.text = System.Math.Max(0, System.Math.Min(batteryPercent, 100)).ToString("F0") + "%";

        _waitTime += Time.deltaTime;

        // With a 5 s grace period and 8%, neither branch runs for the first 5 s, so the previous
        // style stays. At 12%, the good style applies at once.
        if (_waitTime > _timeToCheckBattery && batteryPercent <= 10.0f)
        {
            Ui.SetLowLevelBattery();
            // No popup while charging. Because the flag is only set when the popup shows,
            // unplugging at low level triggers it later.
            if (!_isWarningShowed && !SecurityWrapperService.Instance.BatteryIsCharging)
            {
                // Show notification!
                MonoSingleton<UIData>.Singleton.MenuPopupData.Show("LOW BATTERY", "The battery in your device is critically low. It is recommended you charge your device now to prevent any loss of shot data.");
                _isWarningShowed = true;
            }
        }
        else if (batteryPercent > 10.0f)
        {
            Ui.SetGoodLevelBattery();
        }

        // The gap between 10% and 20% stops the warning from repeating while the level hovers near
        // the threshold.
        if (batteryPercent > 20.0f)
        {
            _isWarningShowed = false; // clear previous warning flag.
        }

        SetTextColor();

        Ui.Charging.gameObject.SetActive(SecurityWrapperService.Instance.BatteryIsCharging);

        // ShowHide only records the wish; it takes effect here, and only while connected and
        // licensed.
        Ui.Root.SetActive(_showPanel);
        Ui.gameObject.SetActive(_showPanel);
    }

    public void ShowHide(bool show)
    {
        _showPanel = show;
    }

    /// <summary>
    /// Outside the "OLD_DrivingRange_Mountain_new" scene, or without a CGameManager instance, the
    /// panel always gets the dark style and is not placed on top.
    /// </summary>
    private void SetTextColor()
    {
        bool isInDarkBackground = false;
        bool onTop = false;
        if (SceneManager.GetActiveScene().name.Equals("OLD_DrivingRange_Mountain_new"))
        {
            if (CGameManager.instance != null)
            {
                // The background counts as dark unless the pause menu is active with the static
                // numeric displays inactive. Club data content shown without the SkyPro
                // instructions counts as dark either way.
                isInDarkBackground = !(CGameManager.instance.UiHolder.PauseMenuObj.activeInHierarchy && !CGameManager.instance.UiHolder.NumericDisplaysStatic.IsActive) ||
                    (CGameManager.instance.UiHolder.ClubDataView.ContentGO.activeSelf && !CGameManager.instance.UiHolder.ClubDataView.IsSkyProInstructionsActive);
                // The panel goes on top when the static numeric displays are active, or when club
                // data content is shown without the SkyPro instructions.
                onTop = CGameManager.instance.UiHolder.NumericDisplaysStatic.IsActive || (CGameManager.instance.UiHolder.ClubDataView.ContentGO.activeSelf && !CGameManager.instance.UiHolder.ClubDataView.IsSkyProInstructionsActive);
            }
        }

        if (isInDarkBackground)
        {
            Ui.SetLightStyle();
        }
        else
        {
            Ui.SetDarkStyle();
        }

        Ui.MakeOnTop(onTop);
    }
}
