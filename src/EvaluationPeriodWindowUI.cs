using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of the evaluation-period window.
/// </summary>
public class EvaluationPeriodWindowUI : MonoBehaviour
{
    public GameObject Root;
    public Button BackgroundButton;
    public Button RegisterDeviceButton;
    public Text Header;
    public Text WarningText;
}
