using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of the "upgrade required" window.
/// </summary>
public class UpgradeRequiredWindowUI : MonoBehaviour
{
    public GameObject Root;
    public Transform Origin;
    public Text Header;
    public Text WarningText;
}
