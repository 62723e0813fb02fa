/*
 * Shows a dispersion value as text on a club-coloured image, choosing dark or white text by the
 * club's colour index.
 */
using UnityEngine;
using UnityEngine.UI;

public class DispersionCirclesClubView : MonoBehaviour 
{
    [SerializeField] private Text _dispersionValue;
    [SerializeField] private Image _bottomImage;
    
    private readonly Color _darkColor = new Color(0.16500f, 0.17650f, 0.19200f);
    
    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
    
    public void UpdateDispersionValue(string dispersionStr, int colorIndex)
    {
        _dispersionValue.text = dispersionStr;
        _bottomImage.color = Club.GetClubColorByIndex(colorIndex);

        // The raw index colours the image, while the adapted index picks the text colour: 0, 2 and
        // 4 get dark text, 1, 3 and 5 white, and any other value keeps the previous colour.
        colorIndex = Club.GetAdaptedColorIndex(colorIndex);

        switch (colorIndex)
        {
            case 0:
            case 2:
            case 4:
                _dispersionValue.color = _darkColor;
                break;
            case 1:
            case 3:
            case 5:
                _dispersionValue.color = Color.white;
                break;
        }
    } 
}
