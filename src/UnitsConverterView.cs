/*
 * Fills groups of UI Text labels with format templates, using UnitsConverter's current short
 * distance unit name. The text is refreshed whenever the shared UnitsConverter instance raises
 * OnUnitsChanged. Awake subscribes and fills the labels at once, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UnitsConvertTemplate
{
    /// <summary>
    /// Composite format string in which {0} receives the short distance units text.
    /// </summary>
    public string Template;
    public Text[] Labels;
}

public class UnitsConverterView : MonoBehaviour
{

    [SerializeField]
    private UnitsConvertTemplate[] _templateList;


    private void Awake()
    {

        UnitsConverter.Instance.OnUnitsChanged += OnUnitsChanged;

        // Called directly so the labels show the current units without waiting for the first
        // change event.
        OnUnitsChanged();

    }

    private void OnDestroy()
    {
        
        // Detaches from the singleton so it no longer calls into this destroyed view.
        UnitsConverter.Instance.OnUnitsChanged -= OnUnitsChanged;

    }

    private void OnUnitsChanged()
    {

        for (int j = 0; j < _templateList.Length; j++)
        {
            for (int i = 0; i < _templateList[j].Labels.Length; i++)
            {
                // Every label in one group receives the same formatted text.
                _templateList[j].Labels[i].text = string.Format(_templateList[j].Template, UnitsConverter.CurrentDistanceUnitsShort);
            }
        }
    }



}
