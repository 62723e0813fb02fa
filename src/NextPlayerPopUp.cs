using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Pop-up announcing the next player and round; it fades its first child's CanvasGroup in and out
/// over FadeTime seconds.
/// </summary>
public class NextPlayerPopUp : MonoBehaviour 
{
    /// <summary>
    /// Duration in seconds of a full fade, so at 60 fps each frame advances the fade by about 1/30.
    /// </summary>
    const float FadeTime = 0.5f;

    // Path for the prefab of the pop up
    const string PrefabPath = "Prefabs/NextPlayerPopUp";

    [SerializeField] private Text _roundTxt    = null;
    [SerializeField] private Text _playerLabel = null;

    CanvasGroup _toggleObject = null;
    bool _isActive = false;


    /// <summary>
    /// Holds the most recently awakened pop-up; a second instance replaces the first here.
    /// </summary>
    private static NextPlayerPopUp _instance = null;

    public static NextPlayerPopUp instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Creates the prefab that can show next player
    /// </summary>
    public static void Create()
    {
		GameObject prefab = Resources.Load<GameObject>(PrefabPath);
		if (prefab != null)
		{
			GameObject go = GameObject.FindGameObjectWithTag("MainCanvas");
			// Unlike the scoreboard Create, this assumes the MainCanvas tag exists and does not
			// check go for null.
			GameObject instance = GameObject.Instantiate(prefab, go.transform);
			if (instance != null)
			{
				_instance = instance.GetComponent<NextPlayerPopUp>();
			}
		}
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        _instance = this;
        
        // Expects the fading content as the first child with a CanvasGroup, so the root can stay
        // active and run coroutines while the content is hidden.
        _toggleObject = transform.GetChild(0).GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Sets the player and makes the UI appears with fade.
    /// </summary>
    /// <param name="name">Name.</param>
    public void SetPlayerFade(string round, string name)
    {
        // Called each frame while the next-up timer counts: the announcement already shown keeps
        // its fade. A new one stops a fade still running.
        if (_isActive && _roundTxt.text == round && _playerLabel.text == name) return;
        StopAllCoroutines();
        _roundTxt.text = round;
        _playerLabel.text = name;

        // Starting at alpha 0 makes FadeIn run its whole length from fully transparent.
        _toggleObject.alpha = 0f;
        _toggleObject.gameObject.SetActive(true);
        _isActive = true;

        // Coroutines cannot start on an inactive object; in that case the content stays enabled at
        // alpha 0.
        if(this.gameObject.activeInHierarchy)StartCoroutine(this.FadeIn());
    }

    /// <summary>
    /// Sets the player directly without fading in
    /// </summary>
    /// <param name="name">Name.</param>
    public void SetPlayer(string round, string name)
    {
        StopAllCoroutines();
        _roundTxt.text = round;
        _playerLabel.text = name;

        _toggleObject.alpha = 1f;
        _toggleObject.gameObject.SetActive(true);
        _isActive = true;
    }

    /// <summary>
    /// Turns off the pop up.
    /// </summary>
    public void TurnOffPopUp()
    {
        // Skips the fade when nothing is showing, so repeated calls don't start extra fade-outs.
        if (!_isActive) return;

        _isActive = false;
        StopAllCoroutines();
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        float startingLevel = _toggleObject.alpha;
        float time = 0f;

        // time goes from 0 to 1 over FadeTime seconds and is used directly as the Lerp factor.
        while (time < 1f)
        {
            _toggleObject.alpha = Mathf.Lerp(startingLevel, 0f, time);

            time += (Time.deltaTime / FadeTime);
            yield return null;
        }

        // Disabled only after the fade finishes; _isActive was cleared as it started, so a new
        // announcement during the fade-out stops it.
        _toggleObject.gameObject.SetActive(false);
        _isActive = false;
    }

    IEnumerator FadeIn()
    {
        float startingLevel = _toggleObject.alpha;
        float time = 0f;

        while (time < 1f)
        {
            _toggleObject.alpha = Mathf.Lerp(startingLevel, 1f, time);

            time += (Time.deltaTime / FadeTime);
            yield return null;
        }
    }
}
