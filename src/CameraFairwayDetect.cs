/*
 * Moves this object's camera over a ground position, reads the screen-center pixel after the next
 * render, and reports through the stored callback whether it was not black. Detect arms the grab,
 * OnPostRender samples and sets _done, and the next Update invokes the callback, so the answer
 * comes a frame or more later.
 */
using System;
using UnityEngine;

public class CameraFairwayDetect : MonoBehaviour
{
    private Action<bool> _detectCallback;
    private bool _grab = false;
    private bool _done = false;
    private bool _wasDetected = false;

    public void Detect(Vector3 pos, Action<bool> callback)
    {
        _detectCallback = callback;
        transform.position = new Vector3(pos.x, 5f, pos.z);
        _grab = true;
    }

    private void Update()
    {
        if (_done)
        {
            _detectCallback?.Invoke(_wasDetected);
            _done = false;
        }
    }

    private void OnPostRender()
    {
        if (_grab)
        {
            var texture = new Texture2D(2, 2);
            texture.ReadPixels(new Rect((int)(Screen.width * 0.5f) - 1, (int)(Screen.height * 0.5f) - 1, 2, 2), 0, 0);
            var pixel = texture.GetPixel(0, 0);
            Destroy(texture);
            // Any color except exact black counts as detected.
            _wasDetected = !pixel.Equals(Color.black);
            _grab = false;
            _done = true;
        }
    }
}
