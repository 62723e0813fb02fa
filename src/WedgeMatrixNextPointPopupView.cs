/*
 * Shows the popup that announces the next club and swing. Create loads it from a Resources prefab
 * under the canvas tagged MainCanvas. Show fills the labels, the swing fill and the club image,
 * then starts a ten-second countdown that proceeds on its own. The three buttons hide the popup
 * and call NextPoint, RedoPoint or RedoShot on the controller passed to the latest Show.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WedgeMatrixNextPointPopupView : MonoBehaviour
{
    [SerializeField]
    private Text _numberOfPointLabel;
    [SerializeField]
    private Text _clubHeader;
    [SerializeField]
    private Text _clubNameLabel;

    [SerializeField]
    private Text _timerLabel;
    [SerializeField]
    private Image _clubImage;

    [SerializeField]
    private Text _swingTypeHeader;

    [SerializeField]
    private Text _pitchType;

    [SerializeField]
    private Image _swingTypeFill;

    [SerializeField]
    private Button _proceedButton;
    [SerializeField]
    private Button _redoPrevPointButton;
    [SerializeField]
    private Button _returnToPrevShotButton;

    public const string PathToPrefab = "Prefabs/WedgeMatrix/WedgeMatrixNextClubPopup";
    private const int DefaultTimeInterval = 10;

    private IGameImprovementGameType _controller;

    private void Start()
    {
        _proceedButton.onClick.AddListener(OnProceedButtonClick);
        _redoPrevPointButton.onClick.AddListener(OnRedoPrevTargetButtonClick);
        _returnToPrevShotButton.onClick.AddListener(OnReturnToPrevShotButtonClick);
    }

    /// <summary>
    /// Throws when the prefab is missing or lacks this component; the view is parented to the
    /// MainCanvas object.
    /// </summary>
    public static WedgeMatrixNextPointPopupView Create()
    {
        var loadedObject = Resources.Load<GameObject>(PathToPrefab);
        if (loadedObject == null)
        {
            throw new Exception($"There is no prefab for path: {PathToPrefab}");
        }
        var canvasObj = GameObject.FindGameObjectWithTag("MainCanvas");
        var createdView = Instantiate(loadedObject, canvasObj.transform).GetComponent<WedgeMatrixNextPointPopupView>();
        if (createdView == null)
        {
            throw new Exception("BagMappingNextPointPopupView not attached to created GameObject");
        }
        return createdView;
    }

    public void Show(IGameImprovementGameType controller, WedgeMatrixPointSetup setup, int pointNumber, int maxPoints, SwingTypes swingType)
    {
        _controller = controller;

        // Stops a countdown left from an earlier Show, so two timers never run at once.
        if (gameObject.activeInHierarchy) StopAllCoroutines();

        // The swing is shown one-based: enum value 1 reads as "SWING 2".
        _clubHeader.text = $"NEXT UP: CLUB {pointNumber.ToString()} - SWING {(int)swingType + 1}";
        _numberOfPointLabel.text = $"CLUB #{pointNumber.ToString()}";
        _clubNameLabel.text = setup.ClubName;
        _clubImage.sprite = Resources.Load<Sprite>("_Textures/clubs/" + Club.GetClubHighresSpriteName(setup.ClubName));

        // For the quarter swing the pitch label replaces the swing-type header.
        _swingTypeHeader.gameObject.SetActive(swingType != SwingTypes.OneQuarter);
        _pitchType.gameObject.SetActive(swingType == SwingTypes.OneQuarter);

        _swingTypeHeader.text = swingType.GetSwingTypeString();
        // Fills one quarter per step, for example value 1 gives 2 / 4 = 0.5.
        _swingTypeFill.fillAmount = ((int) swingType + 1) / 4f;
        _swingTypeFill.color = swingType.GetSwingTypeColor();

        // The object is activated first, because Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        StartCoroutine(StartTimer());
    }

    public void Hide()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    public void ShowButtons(bool showRedoShotButton, bool showRedoPointButton, bool showProceedButton)
    {
        _returnToPrevShotButton.gameObject.SetActive(showRedoShotButton);
        _redoPrevPointButton.gameObject.SetActive(showRedoPointButton);
        _proceedButton.gameObject.SetActive(showProceedButton);
    }

    private void OnProceedButtonClick()
    {
        Hide();
        _controller.NextPoint();
    }

    private void OnRedoPrevTargetButtonClick()
    {
        Hide();
        _controller.RedoPoint();
    }

    private void OnReturnToPrevShotButtonClick()
    {
        Hide();
        _controller.RedoShot();
    }

    /// <summary>
    /// Counts from Time.time at start and shows the remaining seconds rounded by F0, for example
    /// 3.4 s passed shows ":7". Hide stops this coroutine, so a button click cancels the automatic
    /// proceed.
    /// </summary>
    private IEnumerator StartTimer()
    {
        var timeAtStart = Time.time;
        float timePassed = 0;

        while (timePassed < DefaultTimeInterval)
        {
            timePassed = Time.time - timeAtStart;
            
            _timerLabel.text = $":{DefaultTimeInterval - timePassed:F0}";
            yield return null;
        }
        // Proceeds only if the popup is still active when the ten seconds end.
        if (gameObject.activeInHierarchy) OnProceedButtonClick();
    }
}
