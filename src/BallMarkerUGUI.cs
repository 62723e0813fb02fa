/*
 * Places a UI marker over a ball each frame. It projects the ball's world position through the
 * main camera into viewport coordinates, then back out through the camera tagged CameraUI. SetUp
 * must supply a ball transform and a 1-based player number before Update moves anything; the
 * number picks both the circle colour and the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallMarkerUGUI : MonoBehaviour
{
    void Start()
    {
        cachedTrans = transform;
        guiCamera = GameObject.FindGameObjectWithTag("CameraUI").GetComponent<Camera>();
        mainCamera = Camera.main;
        _colors[0] = Color.red;
        _colors[1] = Color.green;
    }

    void Update()
    {
        if (null == ballTransform) return;
        Vector3 ballViewportPos = mainCamera.WorldToViewportPoint(ballTransform.position);
        Vector3 ballGUIWorldPos = guiCamera.ViewportToWorldPoint(ballViewportPos);
        cachedTrans.position = new Vector3(ballGUIWorldPos.x, ballGUIWorldPos.y, ballGUIWorldPos.z);
    }

    public void SetUp(Transform ballTransform, int playerNumber)
    {
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        this.ballTransform = ballTransform;

        // Player numbers are 1-based: player 1 uses _colors[0], which Start sets to red, and
        // player 2 uses _colors[1], which Start sets to green.
        _coloredCircle.color = _colors[playerNumber - 1];
        _numberText.text = playerNumber.ToString();
    }

    [SerializeField] private Image _coloredCircle;
    [SerializeField] private Text _numberText;
    [SerializeField] private Color[] _colors;

    private Transform cachedTrans;
    private Camera guiCamera;
    private Camera mainCamera;
    private Transform ballTransform;
}
