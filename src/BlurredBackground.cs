/*
 * Ties this Image's visibility to BlurManager: enabling the component pushes its Image, and
 * disabling pops whichever image is currently on top.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BlurredBackground : MonoBehaviour
{
    private Image _image;

    void OnEnable()
    {
        if(_image == null)
           _image = GetComponent<Image>();
        BlurManager.EnableBlurFor(_image);
    }

    void OnDisable()
    {
        BlurManager.DisableBlurForLastImage();
    }
}
