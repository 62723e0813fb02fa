/*
 * Keeps a stack of blur images so that only the most recently enabled one is visible. Enabling an
 * image hides the previous top, and disabling the top shows the one beneath it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public static class BlurManager
{
    public static void EnableBlurFor(Image image)
    {
        if (_blurredImages.Count > 0)
            _blurredImages.Peek().enabled = false;

        image.enabled = true;
        _blurredImages.Push(image);
    }

    public static void DisableBlurForLastImage()
    {
        // Stack.Pop throws on an empty stack, so each call must pair with an earlier
        // EnableBlurFor.
        Image lastImage = _blurredImages.Pop();
        lastImage.enabled = false;

        if(_blurredImages.Count > 0)
            _blurredImages.Peek().enabled = true;
    }

    static BlurManager()
    {
        _blurredImages = new Stack<Image>();
    }

    private static Stack<Image> _blurredImages;
}
