/*
 * Captures the screen region covered by a RectTransform, as this camera renders it, into a
 * texture. MakeScreenshotOf stores the target and callback, sets the request flag and enables the
 * component. OnPostRender, run as a coroutine, waits for the end of the frame, reads the pixels
 * and marks the capture ready. The next LateUpdate passes the texture to the callback, resets the
 * state, unloads unused assets and disables the component. A second request before capture
 * replaces the first one's target and callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Camera))]
public class WidgetScreenshotUGUI : MonoBehaviour
{
    #region Private Variables

    private bool _takeScreenshot;
    private bool _screenshotIsReady;
    private Camera _camera;
    private RectTransform _sourceTransform;
    private Texture2D _texture;
    private System.Action<Texture2D> _callbackAction;

    #endregion


    #region Unity Functions

    private void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    private void LateUpdate()
    {
        if(_screenshotIsReady)
        {
            if (_callbackAction != null) _callbackAction(_texture);

            // Only this component's reference is dropped; the texture is left to the callback.
            _texture = null;
            _screenshotIsReady = false;
            _callbackAction = null;

            Resources.UnloadUnusedAssets();
            enabled = false;
        }
    }

    private IEnumerator OnPostRender()
    {
        if(_takeScreenshot)
        {
            yield return new WaitForEndOfFrame();

            if(_takeScreenshot)
            {
                Vector3 bottomLeftCorner = _sourceTransform.TransformPoint(_sourceTransform.rect.min);
                Vector3 upperRightCorner = _sourceTransform.TransformPoint(_sourceTransform.rect.max);

                Vector3 screenBottomLeft = _camera.WorldToScreenPoint(bottomLeftCorner);
                Vector3 screenUpperRight = _camera.WorldToScreenPoint(upperRightCorner);

                // The size comes from the screen-space corners, cut down to whole pixels. Example:
                // corners at (100,50) and (300,150) give a 200×100 texture read from (100,50).
                int width = (int)Mathf.Abs(screenBottomLeft.x - screenUpperRight.x);
                int height = (int)Mathf.Abs(screenBottomLeft.y - screenUpperRight.y);

                _texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
                _texture.ReadPixels(new Rect(screenBottomLeft.x, screenBottomLeft.y, width, height), 0, 0);
                _texture.Apply();


                _takeScreenshot = false;
                _screenshotIsReady = true;
            }
        }
    }

    #endregion


    #region Public Functions

    public void MakeScreenshotOf(RectTransform rTrans, System.Action<Texture2D> callback)
    {
        _sourceTransform = rTrans;
        _callbackAction = callback;
        _takeScreenshot = true;
        enabled = true;
    }

    #endregion
}
