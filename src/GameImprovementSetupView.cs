using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the bag-mapping and wedge-matrix setups share: the first "clubs" slots are the points, each a choice among
/// the clubs offered; shots per club, best shots kept and the hand. START completes the setup; once the game runs,
/// the view changes only the clubs of the points without shots, and the hand (APPLY). A slider shows its value in
/// its child "Value".
/// </summary>
public abstract class GameImprovementSetupView : MonoBehaviour
{
    [SerializeField] private string[] _clubs;
    [SerializeField] private Dropdown[] _clubSlots;
    [SerializeField] private Slider _clubsCount;
    [SerializeField] private Slider _shotsPerClub;
    [SerializeField] private Slider _bestShots;
    [SerializeField] private Toggle _lefty;
    [SerializeField] private Button _startButton;
    [SerializeField] private Text _startLabel;

    /// <summary>True once the game has its setup.</summary>
    protected abstract bool IsGameRunning { get; }

    /// <summary>The counts that the running game keeps.</summary>
    protected virtual IEnumerable<Selectable> SetupOnlyControls
    {
        get { return new Selectable[] { _clubsCount, _shotsPerClub, _bestShots }; }
    }

    protected abstract void Apply(List<string> clubs, int shotsPerClub, int bestShots, bool isLefty);

    public void Show(bool show)
    {
        gameObject.SetActive(show);
        if (!show) return;
        foreach (var control in SetupOnlyControls) control.interactable = !IsGameRunning;
        _startLabel.text = IsGameRunning ? "APPLY" : "START";
    }

    public void BlockTarget(int index, bool block)
    {
        _clubSlots[index].interactable = !block;
    }

    public void Deinit()
    {
        foreach (var slot in _clubSlots) slot.interactable = true;
        foreach (var slider in SetupOnlyControls.OfType<Slider>()) slider.onValueChanged.RemoveAllListeners();
        _startButton.onClick.RemoveAllListeners();
    }

    public void DestroyView()
    {
        Destroy(gameObject);
    }

    /// <summary>The saved setup's clubs, counts and hand (the keys are the game type's), or the prefab's.</summary>
    protected void InitView(JSONObject savedSetup, string clubsKey, string shotsKey, string bestKey, string leftyKey)
    {
        var clubOptions = _clubs.ToList();
        foreach (var slot in _clubSlots)
        {
            slot.ClearOptions();
            slot.AddOptions(clubOptions);
        }
        for (int i = 0; i < _clubSlots.Length; i++) _clubSlots[i].value = Mathf.Min(i, _clubs.Length - 1);
        if (savedSetup != null)
        {
            var saved = savedSetup.GetField(clubsKey).list.Select(club => clubOptions.IndexOf(club.str)).ToList();
            _clubsCount.value = saved.Count;
            for (int i = 0; i < saved.Count && i < _clubSlots.Length; i++) _clubSlots[i].value = Mathf.Max(saved[i], 0);
            int shots = (int)_shotsPerClub.value, best = (int)_bestShots.value;
            bool isLefty = false;
            savedSetup.GetField(ref shots, shotsKey);
            savedSetup.GetField(ref best, bestKey);
            savedSetup.GetField(ref isLefty, leftyKey);
            _shotsPerClub.value = shots;
            _bestShots.maxValue = shots;
            _bestShots.value = best;
            _lefty.isOn = isLefty;
        }
        Bind(_clubsCount);
        _clubsCount.onValueChanged.AddListener(ShowSlots);
        ShowSlots(_clubsCount.value);
        Bind(_shotsPerClub);
        _shotsPerClub.onValueChanged.AddListener(shots => _bestShots.maxValue = shots);
        Bind(_bestShots);
        _startButton.onClick.AddListener(OnStartClick);
    }

    /// <summary>The slider's value shows in its child "Value".</summary>
    protected static void Bind(Slider slider)
    {
        var label = slider.transform.Find("Value").GetComponent<Text>();
        label.text = slider.value.ToString("F0");
        slider.onValueChanged.AddListener(value => label.text = value.ToString("F0"));
    }

    private void ShowSlots(float count)
    {
        for (int i = 0; i < _clubSlots.Length; i++) _clubSlots[i].gameObject.SetActive(i < count);
    }

    private void OnStartClick()
    {
        var clubs = _clubSlots.Take((int)_clubsCount.value).Select(slot => _clubs[slot.value]).ToList();
        Apply(clubs, (int)_shotsPerClub.value, (int)_bestShots.value, _lefty.isOn);
    }
}
