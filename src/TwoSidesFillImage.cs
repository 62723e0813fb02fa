using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A class that controls the unique attributes of the vision warning process bar.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class TwoSidesFillImage : MonoBehaviour
{
    private Image _image;
    private Material _imageMaterial;
    private Color _lastFillColor = Color.white;
    private readonly WaitForEndOfFrame _wait = new WaitForEndOfFrame();

    private void Awake()
    {
        _image = GetComponent<Image>();
        // The material is copied so the fill factor does not change other Images sharing it.
        _imageMaterial = Instantiate(_image.material);
        _image.material = _imageMaterial;

        _lastFillColor = _image.color;
    }

    private void OnDestroy()
    {
        Destroy(_imageMaterial);
    }

    public void Play()
    {
        // Blue fill, with the factor falling linearly from 0.5 to 0 over one second.
        PlayFillAnimation(Color.blue, AnimationCurve.Linear(0, .5f, 1, 0));
    }

    /// <summary>
    /// Play filling animation with customized parameter: fill color and animation curve.
    /// </summary>
    /// <param name="fillColor">The filling color</param>
    /// <param name="curve">Animation curve that controls the fill factor</param>
    public void PlayFillAnimation(Color fillColor, AnimationCurve curve)
    {
        if (_image == null) _image = GetComponent<Image>();
        if (_imageMaterial == null) _imageMaterial = _image.material;

        StopAllCoroutines();
        StartCoroutine(PlayAnimation(fillColor, curve));
    }

    //the animation process
    private IEnumerator PlayAnimation(Color fillColor, AnimationCurve curve)
    {
        _imageMaterial.SetColor("_FillColor", fillColor);
        _image.color = _lastFillColor;

        float time = 0.0f;
        // The curve needs at least one key.
        var endTime = curve[curve.length - 1].time;
        bool isFinished = false;
        // Time is clamped to endTime and one final pass runs, so the last key's value is always
        // applied.
        while (!isFinished)
        {
            if (time > endTime)
            {
                time = endTime;
                isFinished = true;
            }

            float factor = curve.Evaluate(time);
            _imageMaterial.SetFloat("_FillFactor", factor);

            time += Time.deltaTime;
            yield return _wait;
            // Marks the material dirty so the graphic picks up the new fill factor.
            _image.SetMaterialDirty();
        }

        _lastFillColor = fillColor;
    }
}
