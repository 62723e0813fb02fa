/*
 * Loads the long-drive markup prefab, shows only the markup whose width matches the chosen
 * difficulty, and rescales and moves itself whenever the units setting changes.
 */
using UnityEngine;

public class LongDriveMarkupView : MonoBehaviour
{
    private const string PrefabPath = "LongDrive/LongDriveMarkups";

    [SerializeField]
    private GameObject _50yardsMarkup;
    [SerializeField]
    private GameObject _75yardsMarkup;
    [SerializeField]
    private GameObject _100yardsMarkup;

    /// <summary>
    /// Z offset used with imperial units; metric multiplies it by 1.09361, giving 218.72.
    /// </summary>
    private const float _originZOffset = 200f; // in yds

    public static LongDriveMarkupView Create()
    {
        GameObject view = Instantiate(Resources.Load<GameObject>(PrefabPath));
        return view.GetComponent<LongDriveMarkupView>();
    }

    private void Awake()
    {
        // Subscribes to unit changes and applies the current units at once; OnDestroy removes the
        // handler.
        UnitsConverter.Instance.OnUnitsChanged += OnUnitsChanged;

        OnUnitsChanged();
    }

    private void OnDestroy()
    {
        UnitsConverter.Instance.OnUnitsChanged -= OnUnitsChanged;
    }

    private void OnUnitsChanged()
    {
        float scale = UnitsConverter.Instance.IsMetricsEnabled ? 1.09361f : 1f;
        transform.localScale = new Vector3(scale, scale, scale);
        transform.position = new Vector3(transform.position.x, transform.position.y, _originZOffset * scale);
    }

    public void SetMarkup(LongDriveGameType.LONGDRIVE_DIFFICULTY difficulty)
    {
        // For any of the three difficulties, exactly one markup is active.
        _50yardsMarkup.SetActive(difficulty == LongDriveGameType.LONGDRIVE_DIFFICULTY.HARD);
        _75yardsMarkup.SetActive(difficulty == LongDriveGameType.LONGDRIVE_DIFFICULTY.MEDIUM);
        _100yardsMarkup.SetActive(difficulty == LongDriveGameType.LONGDRIVE_DIFFICULTY.EASY);
    }

    public void DestroyView()
    {
        Destroy(gameObject);
    }
}
