using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup between bag-mapping clubs that names the next club and counts down to it: proceed goes on at once (or
/// when the count ends), redo point plays the club just played again, return to previous shot plays its last shot
/// again. Before the first club there is nothing to redo.
/// </summary>
public class BagMappingNextPointPopupView : MonoBehaviour
{
    private const string PathToPrefab = "Prefabs/BagMapping/BagMappingNextClubPopup";
    private const int CountdownSeconds = 10;

    [SerializeField] private Text _numberOfPointLabel;
    [SerializeField] private Text _clubHeader;
    [SerializeField] private Text _clubNameLabel;
    [SerializeField] private Text _timerLabel;
    [SerializeField] private Image _clubImage;
    [SerializeField] private Button _proceedButton;
    [SerializeField] private Button _redoPrevPointButton;
    [SerializeField] private Button _returnToPrevShotButton;

    private IGameImprovementGameType _controller;

    public static BagMappingNextPointPopupView Create()
    {
        var prefab = Resources.Load<GameObject>(PathToPrefab);
        if (prefab == null) throw new Exception($"There is no prefab for path: {PathToPrefab}");
        return Instantiate(prefab, GameObject.FindGameObjectWithTag("MainCanvas").transform).GetComponent<BagMappingNextPointPopupView>();
    }

    private void Awake()
    {
        _proceedButton.onClick.AddListener(() => Close(_controller.NextPoint));
        _redoPrevPointButton.onClick.AddListener(() => Close(_controller.RedoPoint));
        _returnToPrevShotButton.onClick.AddListener(() => Close(_controller.RedoShot));
    }

    public void Show(IGameImprovementGameType controller, BagMappingPointSetup setup, int pointNumber, int maxPoints)
    {
        _controller = controller;
        gameObject.SetActive(true);
        StopAllCoroutines();
        _clubHeader.text = $"NEXT UP: CLUB {pointNumber} OF {maxPoints}";
        _numberOfPointLabel.text = $"CLUB #{pointNumber}";
        _clubNameLabel.text = setup.ClubName;
        _clubImage.sprite = Resources.Load<Sprite>("_Textures/clubs/" + Club.GetClubHighresSpriteName(setup.ClubName));
        _redoPrevPointButton.gameObject.SetActive(pointNumber > 1);
        _returnToPrevShotButton.gameObject.SetActive(pointNumber > 1);
        StartCoroutine(Countdown());
    }

    private void Close(Action choice)
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
        choice();
    }

    /// <summary>The seconds left, in game time; at zero the next club comes.</summary>
    private IEnumerator Countdown()
    {
        float end = Time.time + CountdownSeconds;
        while (Time.time < end)
        {
            _timerLabel.text = $":{Mathf.CeilToInt(end - Time.time)}";
            yield return null;
        }
        Close(_controller.NextPoint);
    }
}
