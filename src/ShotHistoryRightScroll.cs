/*
 * Keeps one delete button per shot in the right column, in creation order, with the average cell
 * kept last. Indices used by ShowItem and DeleteItem follow that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShotHistoryRightScroll : MonoBehaviour
{
    [SerializeField] private GameObject _deleteButtonPrefab;
    [SerializeField] private GameObject _avgItem;
    public Action<int> OnDeleteShotAction;

    private readonly List<GameObject> _items = new List<GameObject>();

    public void CreateDeleteButton(int number)
    {
        GameObject itemObj = Instantiate(_deleteButtonPrefab, _deleteButtonPrefab.transform.parent);
        itemObj.SetActive(true);
        _items.Add(itemObj);
        Button btn = itemObj.GetComponentInChildren<Button>();
        // Each button sends the number it was created with. That number does not change when
        // earlier buttons are deleted and list indices shift.
        btn.onClick.AddListener(() => OnDeleteShotButtonClick(number));
        // The button exists for every shot, but it is visible only when the active scene's name
        // matches this exact string.
        btn.gameObject.SetActive(SceneManager.GetActiveScene().name.Equals("OLD_DrivingRange_Mountain_new"));
    }

    public void UpdateAvgItem()
    {
        _avgItem.transform.SetAsLastSibling();
    }

    private void OnDeleteShotButtonClick(int number)
    {
        OnDeleteShotAction?.Invoke(number);
    }

    public void ShowItem(int idx, bool show)
    {
        _items[idx].gameObject.SetActive(show);
    }

    public void DeleteItem(int idx)
    {
        GameObject item = _items[idx];
        Destroy(item.gameObject);
        _items.RemoveAt(idx);
    }
}
