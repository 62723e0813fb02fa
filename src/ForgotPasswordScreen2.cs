using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only the label for the confirmation step and has no logic of its own.
/// </summary>
public class ForgotPasswordScreen2 : MonoBehaviour
{
    /// <summary>
    /// Password sent label
    /// </summary>
    public Text PasswordSentLabel;
}
