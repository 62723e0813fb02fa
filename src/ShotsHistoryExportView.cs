/*
 * Exports a session's shot history as CSV or PDF, then plays a short timed progress animation and
 * hides the view. Show fills the labels and stores the session list, and StartExport reads that
 * list, so Show has to be called first. A slider acts as the CSV/PDF switch. Its value is saved in
 * PlayerPrefs and read back in Awake, so the choice carries over between runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShotsHistoryExportView : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key holding the switch slider's value; a value of 1 or more means CSV and
    /// anything lower means PDF.
    /// </summary>
    private const string IsCsvKey = "IsCsvEnabled";

    [SerializeField]
    private Text _activityType;

    [SerializeField]
    private Text _activityDate;

    [SerializeField]
    private InputField _playerNameInput;

    [SerializeField]
    private InputField _notesInput;

    [SerializeField]
    private Slider _exportTypeToggle;

    [SerializeField]
    private Slider _exportProgress;

    private List<SessionDataSort> _sessionDataSort;
    private bool _isCsvEnabled = false;

    private void Awake()
    {
        // Each event on the first EventTrigger entry flips the slider between 0 and 1, which makes
        // it a two-state switch. This needs an EventTrigger component with at least one entry.
        _exportTypeToggle.GetComponent<EventTrigger>().triggers[0].callback
            .AddListener(arg0 =>
            {
                _exportTypeToggle.value = _exportTypeToggle.value < 1f ? 1 : 0;
                ExportTypeToggleChanged();
            });

        // A missing key defaults to 0, so the first run exports PDF.
        _exportTypeToggle.value = PlayerPrefs.GetFloat(IsCsvKey, 0);
        _isCsvEnabled = _exportTypeToggle.value >= 1;

        // Every character typed into either field is upper-cased as it is entered.
        _playerNameInput.onValidateInput += OnValidateCaps;
        _notesInput.onValidateInput += OnValidateCaps;
    }

    private void OnDestroy()
    {
        _playerNameInput.onValidateInput -= OnValidateCaps;
        _notesInput.onValidateInput -= OnValidateCaps;
    }

    public void Show(string activityType, string activityDate, string playerName,
        List<SessionDataSort> sessionDataSort)
    {
        _activityType.text = activityType;
        _activityDate.text = activityDate;
        _playerNameInput.text = playerName;

        // Only the list reference is kept, and StartExport reads it later.
        _sessionDataSort = sessionDataSort;

        gameObject.SetActive(true);
    }

    public void StartExport()
    {
        // The bar timings are fixed and do not depend on how long the export takes. The bar is at
        // half at once, full after 0.5 s and back to 0 a second later, and the view hides 0.1 s
        // after that.
        UpdateProgress(.5f);
        StartCoroutine(ExportProgressBarUpdate());

        if (_isCsvEnabled)
            new ShotsHistoryCsvExport().Export(_activityType.text, _activityDate.text, _playerNameInput.text,
                _notesInput.text, _sessionDataSort);
        else
            new ShotsHistoryPdfExportController().ExportShotsHistory(_activityType.text, _activityDate.text,
                _playerNameInput.text, _notesInput.text, _sessionDataSort);
    }

    private char OnValidateCaps(string input, int charIndex, char addedChar)
    {
        return char.ToUpper(addedChar);
    }

    private void ExportTypeToggleChanged()
    {
        _isCsvEnabled = _exportTypeToggle.value >= 1;
        PlayerPrefs.SetFloat(IsCsvKey, _exportTypeToggle.value);
    }

    private IEnumerator ExportProgressBarUpdate()
    {
        yield return new WaitForSeconds(.5f);
        UpdateProgress(1.0f);
        yield return new WaitForSeconds(1f);
        _exportProgress.value = 0;
        yield return new WaitForSeconds(.1f);
        gameObject.SetActive(false);
    }

    private void UpdateProgress(float progress)
    {
        _exportProgress.value = progress;
    }
}
