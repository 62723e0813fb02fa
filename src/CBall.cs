using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ball in the scene: its flight and the marker that shows whose ball it is. Once launched it moves along its
/// trajectory on game time, then rolls to rest.
/// </summary>
public class CBall : MonoBehaviour
{
    /// <summary>The ball's simulated flight: the trajectory's points evenly spaced over the flight time, then a roll
    /// in the landing direction that slows to a stop.</summary>
    public class Trajectory
    {
        private readonly IList<TFlightPoint> _points;
        private readonly float _flightTime;
        private readonly float _rollTime;
        private readonly Vector3 _landingPosition;
        private readonly Vector3 _restingPosition;

        public Trajectory(IList<TFlightPoint> points, float flightTime, float rollMeters)
        {
            _points = points;
            _flightTime = flightTime;
            _landingPosition = points[points.Count - 1].location;
            var before = points.Count > 1 ? points[points.Count - 2].location : _landingPosition;
            var direction = new Vector3(_landingPosition.x - before.x, 0f, _landingPosition.z - before.z).normalized;
            _restingPosition = _landingPosition + direction * rollMeters;
            _rollTime = 0.6f * Mathf.Sqrt(Mathf.Max(0f, rollMeters));
        }

        public float ElapsedTime { get; internal set; }
        public bool HasLanded => ElapsedTime >= _flightTime;
        public bool IsAtRest => ElapsedTime >= _flightTime + _rollTime;

        public Vector3 GetRestingPosition()
        {
            return _restingPosition;
        }

        /// <summary>True once the ball has flown this fraction of its flight time.</summary>
        public bool IsMidFlight(float fraction)
        {
            return ElapsedTime >= fraction * _flightTime;
        }

        internal Vector3 GetPosition()
        {
            if (ElapsedTime < _flightTime)
            {
                float index = ElapsedTime / _flightTime * (_points.Count - 1);
                int i = (int)index;
                return Vector3.Lerp(_points[i].location, _points[Mathf.Min(i + 1, _points.Count - 1)].location, index - i);
            }
            float u = _rollTime > 0f ? Mathf.Clamp01((ElapsedTime - _flightTime) / _rollTime) : 1f;
            return Vector3.Lerp(_landingPosition, _restingPosition, 1f - (1f - u) * (1f - u));
        }
    }

    private const string MarkerPrefabPath = "Prefabs/BallMarker";

    private Trajectory _trajectory;
    private BallMarkerUGUI _marker;

    public Trajectory GetTrajectory()
    {
        return _trajectory;
    }

    public void Launch(Trajectory trajectory)
    {
        _trajectory = trajectory;
        transform.position = trajectory.GetPosition();
    }

    /// <summary>Puts the ball down at rest, with no flight.</summary>
    public void PlaceAt(Vector3 position)
    {
        _trajectory = null;
        transform.position = position;
    }

    private void Update()
    {
        if (_trajectory == null || _trajectory.IsAtRest) return;
        _trajectory.ElapsedTime += Time.deltaTime;
        transform.position = _trajectory.GetPosition();
    }

    /// <summary>The marker over this ball that shows the player's number in the player's colour (1-based).</summary>
    public void SetupMarker(int playerTurn)
    {
        if (_marker == null)
            _marker = Instantiate(Resources.Load<BallMarkerUGUI>(MarkerPrefabPath), GameObject.FindGameObjectWithTag("MainCanvas").transform);
        _marker.SetUp(transform, playerTurn);
    }

    public void ShowMarker()
    {
        if (_marker != null)
            _marker.gameObject.SetActive(true);
    }

    public void HideMarker()
    {
        if (_marker != null)
            _marker.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (_marker != null)
            Destroy(_marker.gameObject);
    }
}
