// Stand-in for the PlayerPrefsX helper (PlayerPrefs extensions): a bool kept as the int 1 or 0 under its key.
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);

    public static bool GetBool(string name) => PlayerPrefs.GetInt(name) == 1;
}
