using UnityEngine;

/// <summary>
/// The line from the ball to the pin: it follows the object it is attached to (without becoming its child) while
/// presented, and is hidden otherwise.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class DistanceLineManager : MonoBehaviour
{
    private LineRenderer _line;
    private Transform _pin;
    private GameObject _target;
    private Vector3 _offset;
    private bool _attached;

    public void SetUp()
    {
        _line = GetComponent<LineRenderer>();
        _line.positionCount = 2;
        _pin = FindObjectOfType<PinManager>().transform;
    }

    public void SoftAttach(GameObject target, Vector3 offset)
    {
        _target = target;
        _offset = offset;
        _attached = true;
    }

    /// <summary>Follows the object it was last attached to again.</summary>
    public void ReAttach()
    {
        _attached = _target != null;
    }

    public void Present()
    {
        gameObject.SetActive(true);
        LateUpdate();
    }

    public void Hide()
    {
        _attached = false;
        gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        if (!_attached || _target == null) return;
        _line.SetPosition(0, _target.transform.position + _offset);
        _line.SetPosition(1, _pin.position);
    }
}
