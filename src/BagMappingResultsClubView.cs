/*
 * A results row that shows one club's name, colour and average carry or total distance, or an N/A
 * placeholder while empty. Setup fills the row and makes its toggle interactable; Reset hides the
 * club details and turns the toggle off. Toggle changes reach OnToggled together with the bound
 * setup, but only while one is bound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class BagMappingResultsClubView : MonoBehaviour
{
    [SerializeField] private Image _clubColorSprite;
    [SerializeField] private Text _clubNameLabel;
    [SerializeField] private Text _avgDistanceLabel;
    [SerializeField] private Text _naLabel;

    private BagMappingPointSetup _pointSetup;
    private Toggle _toggle;

    public Action<bool, BagMappingPointSetup> OnToggled;

    private void Awake()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnToggleChanged);
    }

    private void OnDestroy()
    {
        _toggle.onValueChanged.RemoveListener(OnToggleChanged);
    }

    public void Setup(BagMappingPointSetup setup, Color clubColor, bool isTotal)
    {
        _pointSetup = setup;

        _clubColorSprite.gameObject.SetActive(true);
        _avgDistanceLabel.gameObject.SetActive(true);
        _naLabel.gameObject.SetActive(false);
        _clubNameLabel.gameObject.SetActive(true);

        _clubNameLabel.text = setup.ClubName;
        // For example, an AvgCarry of 152.6 formatted with F0 shows as 153, followed by the short
        // unit name.
        _avgDistanceLabel.text = $"{(isTotal ? setup.AvgTotal : setup.AvgCarry):F0} {UnitsConverter.CurrentDistanceUnitsShort}";
        _clubColorSprite.color = clubColor;
        GetComponent<Toggle>().interactable = true;
    }

    public void Reset()
    {
        _clubColorSprite.gameObject.SetActive(false);
        _avgDistanceLabel.gameObject.SetActive(false);
        _naLabel.gameObject.SetActive(true);
        _clubNameLabel.gameObject.SetActive(false);

        // This is cleared before isOn is set to false, so the value-change event that follows is
        // not passed on through OnToggled.
        _pointSetup = null;
        GetComponent<Toggle>().interactable = false;

        if (_toggle != null)
            _toggle.isOn = false;
    }

    private void OnToggleChanged(bool isOn)
    {
        if (OnToggled != null && _pointSetup != null)
            OnToggled(_toggle.isOn, _pointSetup);
    }
}
