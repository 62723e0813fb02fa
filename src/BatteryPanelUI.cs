/*
 * Drives a battery panel whose text, icon and fill colours, canvas sorting and status indicator
 * are set from outside or from the SkyPro manager. While the component is enabled it listens to
 * the manager's static status event and applies the current status straight away, so the indicator
 * is right before any event fires. Style, tint and sorting methods only change colours or canvas
 * sorting and can be called in any order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BatteryPanelUI : MonoBehaviour
{
    private const int DefaultSortingOrder = 1;
    private const int OnTopSortingOrder = 20;
    
    public GameObject Root;
    public Slider BatteryLevel;
    public Text BatteryPercentage;
    public Image Charging;
    public Image BatteryIcon;
    public Image BatteryFill;
    
    [SerializeField]
    private Color _lowLevelColor;

    [SerializeField]
    private Color _goodLevelColor;
    
    [SerializeField]
    private GameObject _skyProIndicator;
    
    private Canvas _canvas;
    
    #region Public Methods

    public BatteryPanelUI()
    {
    }

    private void OnEnable()
    {
        // The handler is on a static event, so OnDisable must remove it or a disabled panel would
        // keep being called.
        SkyProBLEManager.OnStatusChanged += OnSkyProStatusChanged;
        // The event only reports later changes, so the current state is applied here once.
        OnSkyProStatusChanged(SkyProBLEManager.IsRunning && SkyProBLEManager.IsReady);
    }

    private void OnDisable()
    {
        SkyProBLEManager.OnStatusChanged -= OnSkyProStatusChanged;
    }

    /// <summary>
    /// Sets the color of the icon to the correct approximation for darker backgrounds.
    /// </summary>
    public void SetLightStyle()
    {
        Charging.color = Color.white;
        BatteryPercentage.color = Color.white;
    }

    /// <summary>
    /// Sets the color of the icon to the correct approximation for white backgrounds.
    /// </summary>
    public void SetDarkStyle()
    {
        Charging.color = Color.grey;
        BatteryPercentage.color = Color.grey;
    }

    public void MakeOnTop(bool onTop)
    {
        // The Canvas is fetched lazily and cached; if this object has none, the call changes
        // nothing.
        if (_canvas == null)
            _canvas = GetComponent<Canvas>();
        
        if (_canvas != null)
        {
            // On top uses the "Forest" layer with order 20; otherwise it returns to "Default" with
            // order 1.
            _canvas.sortingLayerName = onTop ? "Forest" : "Default";
            _canvas.sortingOrder = onTop ? OnTopSortingOrder : DefaultSortingOrder;
        }
    }

    public void SetLowLevelBattery()
    {
        var color = _lowLevelColor;
        
        BatteryFill.color = color;
        BatteryIcon.color = color;
    }
    
    public void SetGoodLevelBattery()
    {
        var color = _goodLevelColor;
        
        BatteryFill.color = color;
        BatteryIcon.color = color;
    }

    #endregion

    private void OnSkyProStatusChanged(bool isReady)
    {
        // IsRunning is read again here, so a ready status alone does not show the indicator while
        // the manager is stopped.
        _skyProIndicator.SetActive(
            SkyProBLEManager.IsRunning  && 
            isReady);
    }
}
