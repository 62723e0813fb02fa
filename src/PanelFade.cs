/*
 * Fades every assigned CanvasGroup together toward full or zero alpha in a coroutine, ignoring
 * requests while a fade runs or when the alpha is already at the target; a completed fade-in
 * triggers the numeric displays' AnimateData.
 */
using System.Collections;
using UnityEngine;

public class PanelFade : MonoBehaviour
{
    [SerializeField]private CanvasGroup[] _canvasGroup;
    public float fadeTime = 0.1f;

    private bool _inProgress = false;
    private bool _isFadeIn = false;
    private float _currentAlpha = 1.0f;

    void OnDisable()
    {
        // Deactivating the object stops its coroutines, so the flag is cleared and alpha is
        // treated as 0 to let the next FadeIn run.
        _currentAlpha = 0;
        _inProgress = false;
    }

    public void FadeIn()
    {
        if (_inProgress || _currentAlpha.NearEquals(1)) return;

        if (gameObject.activeInHierarchy)
        {
            _isFadeIn = true;
            StartCoroutine(FadeCoroutine(1));    
        }
    }

    public void FadeOut()
    {
        if (_inProgress || _currentAlpha.NearEquals(0)) return;

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeCoroutine(0));
        }
    }

    private IEnumerator FadeCoroutine(float alpha)
    {
        _inProgress = true;

        while (!_currentAlpha.NearEquals(alpha))
        {
            // Each frame closes a share of the gap: with fadeTime 0.1 and a 0.02 s frame, it
            // closes 0.4 of the remaining distance.
            _currentAlpha = Mathf.Lerp(_currentAlpha, alpha, Time.smoothDeltaTime * (2 / fadeTime));

            foreach (var canvasGroup in _canvasGroup)
                canvasGroup.alpha = _currentAlpha;

            yield return null;
        }

        // Snaps to the exact target once NearEquals accepts the value.
        _currentAlpha = alpha;

        foreach (var canvasGroup in _canvasGroup)
            canvasGroup.alpha = _currentAlpha;

        if (_isFadeIn)
        {
            CGameManager.instance.UiHolder.NumericDisplays.AnimateData();
            _isFadeIn = false;
        }


        _inProgress = false;
    }
}
