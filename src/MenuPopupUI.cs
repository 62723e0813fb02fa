using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MenuPopupUI : MonoBehaviour
{
    // The UI element of the button prefab
    [SerializeField]
    private GameObject _buttonPrefab;

    // The header label of the container
    public Text HeaderLabel;

    // The content label of the container
    public Text ContentLabel;

    // The button area
    public GameObject Grid;

    // The popup buttons list
    private List<GameObject> _buttons;
  
    // Call action with delay on popup
    public void RunActionAfterDelay(Action action, float delay)
    {
        // The coroutine runs on this object, so Hide stops it and the delayed action never runs.
        StartCoroutine(StartOkButtDelay(action, delay));
    }

    // Call action with delay on popup
    private IEnumerator StartOkButtDelay(Action action, float delay)
    {
        // WaitForSeconds uses scaled time, so a time scale of zero holds the action back.
        yield return new WaitForSeconds(delay);
        action?.Invoke();
    }

    // Show the window
    public void Show()
    {
        // Create new buttons list
        _buttons = new List<GameObject>();

        // Show must come before CreateButtons and Hide, which both use the list made above.
        gameObject.SetActive(true);
    }

    // Hide the window   
    public void Hide()
    {
        //Destroy every button
        for (int i = _buttons.Count - 1; i >= 0; i--)
        {
            // Walking from the end keeps RemoveAt from shifting indices not yet visited.
            GameObject button = _buttons[i];
            var eventListener = button.GetComponent<Button>();
            eventListener.onClick.RemoveAllListeners();
            Destroy(_buttons[i]);
            _buttons.RemoveAt(i);
        }
    
        gameObject.SetActive(false);

        // Destroy all buttons
        foreach (var button in _buttons)
        {
            Destroy(button);
        }
    }
    // Fills the data with labels
    public void FillLabels(string header, string content)
    {
        HeaderLabel.text = header;
        ContentLabel.text = content;
    }

    // Create buttons from data list
    public void CreateButtons(List<MenuPopupData.MenuPopupButton> buttons, Action hidePopupHandler)
    {
        // A null list yields a single OK button wired to hidePopupHandler; an empty list yields no
        // buttons.
        if (buttons == null)
        {
            CreateButtonOkButton(hidePopupHandler);
        }
        else
        {
            foreach (var button in buttons)
            {
                // Only the button's own handler is attached, not hidePopupHandler.
                CreateButton(button.ButtonHeader, button.ButtonHandler);
            }
        }
    }

    // Creates Ok button
    private void CreateButtonOkButton(Action hidePopupHandler)
    {
        CreateButton("OK", hidePopupHandler);
    }

    // Create button with given action
    private void CreateButton(string header, Action action)
    {
        GameObject button = Instantiate(_buttonPrefab, Grid.transform);

        // Change label
        var label = button.transform.Find("Text").GetComponent<Text>();
        // The prefab needs a direct child named "Text" with a Text component.
        if (label == null) throw new Exception("MenuPopUI::CreateButton label not found");
        label.text = header;

        var eventListener = button.GetComponent<Button>();
        if (eventListener == null) throw new Exception("MenuPopUI::CreateButton eventListener not found");
        eventListener.onClick.AddListener(() => action?.Invoke());

        button.SetActive(true);
        _buttons.Add(button);
    }
}
