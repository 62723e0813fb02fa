/*
 * Reads the build data from a referenced BuildPlusSO asset and logs the version and release notes
 * once at Start. On every OnGUI pass, it draws the version as a label above a scrollable area
 * holding the notes.
 */
using BuildPlus;
using UnityEngine;

public class ShowVersion : MonoBehaviour
{
    public BuildPlusSO buildPlus;

    /// <summary>
    /// Stored between OnGUI calls so the scroll offset returned by BeginScrollView persists from
    /// frame to frame.
    /// </summary>
    private Vector2 scrollPos;

    private void Start()
    {
        Debug.Log(buildPlus.build.CurrentVersion.ToString());
        Debug.Log(buildPlus.build.releaseNotes);

    }

    private void OnGUI()
    {
        GUILayout.Label("Version " + buildPlus.build.CurrentVersion.ToString());
        scrollPos = GUILayout.BeginScrollView(scrollPos);
        GUILayout.Label(buildPlus.build.releaseNotes);
        // Must pair with BeginScrollView in the same pass, or the GUI layout is left unbalanced.
        GUILayout.EndScrollView();
    }
}
