using System;
using UnityEngine;

/// <summary>
/// The screen that registers the launch monitor to the signed-in user.
/// </summary>
public class DeviceRegistrationView : MonoBehaviour
{
    public void Show(bool show)
    {
        throw new NotImplementedException("[account]");
    }
}
