using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A class that controls the unique attributes of the vision warning process bar.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class CircularFillImage : MonoBehaviour
{
    private Image _image;
    private Material _imageMaterial;
    private Color _lastFillColor = Color.white;
    private readonly WaitForEndOfFrame _wait = new WaitForEndOfFrame();

    private void Awake()
    {
        _image = GetComponent<Image>();
        // The material is copied so that setting shader properties does not change other Images
        // that share it.
        _imageMaterial = Instantiate(_image.material);
        _image.material = _imageMaterial;

        _lastFillColor = _image.color;
    }

    private void OnDestroy()
    {
        Destroy(_imageMaterial);
    }

    /// <summary>
    /// Play filling animation with customized parameter: fill color and animation curve.
    /// </summary>
    /// <param name="fillColor">The filling color in the dilating circle</param>
    /// <param name="curve">Animation curve that controls the process of expanding circle</param>
    public void PlayFillAnimation(Color fillColor, AnimationCurve curve)
    {
        if (_image == null) _image = GetComponent<Image>();
        // If Awake has not run yet, the shared material is used, and changes then reach every user
        // of it.
        if (_imageMaterial == null) _imageMaterial = _image.material;

        // A new request cancels a running animation. The cancelled animation's colour never
        // becomes the last fill colour.
        StopAllCoroutines();
        StartCoroutine(PlayAnimation(fillColor, curve));
    }

    //the animation process
    private IEnumerator PlayAnimation(Color fillColor, AnimationCurve curve)
    {
        _imageMaterial.SetColor("_FillColor", fillColor);
        // The previous fill colour stays as the base while the new colour expands over it.
        _image.color = _lastFillColor;

        float time = 0.0f;
        // The curve needs at least one key. The loop stops before time reaches endTime, so the
        // last key's radius is set after it.
        var endTime = curve[curve.length - 1].time;
        while (time < endTime)
        {
            float radius = curve.Evaluate(time);
            _imageMaterial.SetFloat("_FillRadius", radius);

            time += Time.deltaTime;
            yield return _wait;
        }
        _imageMaterial.SetFloat("_FillRadius", curve.Evaluate(endTime));

        _lastFillColor = fillColor;
    }
}
