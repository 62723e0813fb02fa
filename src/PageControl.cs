/*
 * Switches between two pages laid out side by side, using left and right buttons. Each click
 * updates the selected page. UpdateControlView then sets button interactivity and indicator
 * colors, and restarts a coroutine that slides the content to that page's position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PageControl : MonoBehaviour
{
    [SerializeField] private RectTransform _pagesContent;

    [SerializeField] private Button _leftButton;
    [SerializeField] private Button _rightButton;

    [SerializeField] private Image _firstPageIndicator;
    [SerializeField] private Image _secondPageIndicator;

    [SerializeField] private Color _inactiveColor;
    [SerializeField] private Color _activeColor;

    [SerializeField] private AnimationCurve _moveAnimationCurve;
    [SerializeField] private float _pageWidth;

    private int _selectedPage = 0;

    private void OnEnable()
    {
        _leftButton.onClick.AddListener(OnLeftButtonClicked);
        _rightButton.onClick.AddListener(OnRightButtonClicked);

        // Restores buttons, indicators and position from the stored page each time the object is
        // enabled. OnDisable removes the listeners, so enabling the object again doesn't add them
        // twice.
        UpdateControlView();
    }

    private void OnDisable()
    {
        _leftButton.onClick.RemoveListener(OnLeftButtonClicked);
        _rightButton.onClick.RemoveListener(OnRightButtonClicked);
    }

    private void OnLeftButtonClicked()
    {
        // The decrement inside the call changes the field first, and clamping keeps it in 0..1, so
        // from page 0 it stays 0.
        _selectedPage = Mathf.Clamp(_selectedPage -= 1, 0, 1);

        UpdateControlView();
    }

    private void OnRightButtonClicked()
    {
        _selectedPage = Mathf.Clamp(_selectedPage += 1, 0, 1);

        UpdateControlView();
    }

    private void UpdateControlView()
    {
        Debug.Log("PAGE " + _selectedPage);
        _leftButton.interactable = _selectedPage == 1;
        _rightButton.interactable = _selectedPage == 0;

        _firstPageIndicator.color = (_selectedPage == 1) ? _inactiveColor : _activeColor;
        _secondPageIndicator.color = (_selectedPage == 0) ? _inactiveColor : _activeColor;

        // Stops a slide that is still running, so two coroutines don't pull the content toward
        // different pages.
        StopAllCoroutines();
        StartCoroutine(MoveTo((_selectedPage == 1) ? new Vector2(-_pageWidth, 0) : Vector2.zero));
    }

    private IEnumerator MoveTo(Vector2 pos)
    {
        while ((_pagesContent.anchoredPosition - pos).magnitude > 0.1f)
        {
            // Each frame closes a share of the remaining gap, easing out; the loop ends within 0.1
            // and the line after it snaps to the target.
            _pagesContent.anchoredPosition = Vector2.Lerp(_pagesContent.anchoredPosition, pos, Time.deltaTime * 10);
            yield return null;
        }

        _pagesContent.anchoredPosition = pos;
    }
}
