/*
 * Checks whether a shot point, given in the same coordinates as this object's material properties,
 * lands on a bent target shape. The shape's parameters are read from the material's float
 * properties on each call, and the shot is written back to the material. The target is built from
 * a straight band of the given width that starts at x 0.5 and runs up the Y axis. A second
 * segment, tilted by the angle, continues from the top of that band, and both ends are rounded.
 * The point counts as a hit if it falls inside either round end or inside either band.
 */
using UnityEngine;

public class DogTargetHelper : MonoBehaviour
{
    private Material _dogTargetMaterial;

    public bool CheckTarget (float ShootX, float ShootY)
    {
        // Unity's Renderer.material returns this renderer's own material instance, so reads and
        // writes here do not touch the shared material asset.
        _dogTargetMaterial = GetComponent<Renderer> ().material;
        bool _res = false;
        float _targetDistance = _dogTargetMaterial.GetFloat ("_Distance");
        float _targetWidth = _dogTargetMaterial.GetFloat ("_Width");
        float _targetBorderWidth = _dogTargetMaterial.GetFloat ("_BorderTextureWidth");
        float _targetFirstBoneLength = _dogTargetMaterial.GetFloat ("_FirsBoneLength");
        float _targetAngle = _dogTargetMaterial.GetFloat ("_Angle");
        float _targerHorizontalLimit = _dogTargetMaterial.GetFloat ("_TargetHorizontalLimit");
        float _targetVerticalLimit = _dogTargetMaterial.GetFloat ("_TargetVerticalLimit");

        // These values are only stored on the material so they travel with it. This method never
        // reads them back.
        _dogTargetMaterial.SetFloat ("_TestShootX", ShootX);
        _dogTargetMaterial.SetFloat ("_TestShootY", ShootY);

        // Moves the start point up to the centre of the near round end. For example, distance 0.2,
        // width 0.1 and border 0.01 give 0.2 + 0.05 + 0.01 = 0.26.
        _targetDistance = _targetDistance + (_targetWidth / 2) + _targetBorderWidth;
        float _shootX = ShootX, _shootY = ShootY;
        float _tagetStartOX = 0.5f;
        float _mouseCenterDistance;

        // Sets the tilted segment's length so that its vertical projection fills the space left
        // below 1 after the start, the first segment, the half width, the border and the vertical
        // limit. At angle 0, cos is 1 and the length equals that space.
        _mouseCenterDistance = (1 - _targetFirstBoneLength - _targetDistance - _targetWidth / 2 - _targetBorderWidth - _targetVerticalLimit) / Mathf.Cos (Mathf.Deg2Rad * _targetAngle);

        // If the tilted segment would reach past the horizontal room on either side of x 0.5, it
        // is shortened to fit. At angle 0, sin is 0, so the left side is 0 and, while the room is
        // positive, this branch and its division are skipped.
        if (_mouseCenterDistance * Mathf.Sin (Mathf.Abs (Mathf.Deg2Rad * _targetAngle)) > 0.5f - _targerHorizontalLimit - _targetWidth / 2 - _targetBorderWidth) {
            _mouseCenterDistance = (0.5f - _targerHorizontalLimit - _targetWidth / 2 - _targetBorderWidth) / Mathf.Sin (Mathf.Abs (Mathf.Deg2Rad * _targetAngle));
        }

        float _shootAndFirstBoneDistance;
        float _shootAndCenterDistance;
        float _W2PowOf2;

        // Squared distances are compared against the squared radius, which avoids a square root.
        // This one is measured to the start point (0.5, start distance).
        _shootAndCenterDistance = Mathf.Pow ((_shootX - _tagetStartOX), 2) + Mathf.Pow ((_shootY - _targetDistance), 2);
        // Squared distance to the far end of the tilted segment, whose centre is offset from the
        // top of the first segment by (sin, cos) of the angle times the segment length.
        _shootAndFirstBoneDistance = Mathf.Pow ((_shootX - _tagetStartOX - Mathf.Sin (Mathf.Deg2Rad * _targetAngle) * _mouseCenterDistance), 2) + Mathf.Pow ((_shootY - _targetDistance - _targetFirstBoneLength - Mathf.Cos (Mathf.Deg2Rad * _targetAngle) * _mouseCenterDistance), 2);
        _W2PowOf2 = (_targetWidth / 2) * (_targetWidth / 2);

        float _firstBoneProjectionOnOy, _firsBoneProjectionOffset, _leftEdgeProjectionOnOy, _rightEdgeProjectionOnOy, _smallEdgeLimit;

        _firstBoneProjectionOnOy = _targetDistance + _targetFirstBoneLength + _mouseCenterDistance * Mathf.Cos (Mathf.Deg2Rad * _targetAngle) - (_shootX - _tagetStartOX - _mouseCenterDistance * Mathf.Sin (Mathf.Deg2Rad * _targetAngle)) * Mathf.Tan (Mathf.Deg2Rad * _targetAngle);
        _firsBoneProjectionOffset = _targetDistance + _targetFirstBoneLength - (_shootX - _tagetStartOX) * Mathf.Tan ((Mathf.Deg2Rad * _targetAngle) / 2);
        _leftEdgeProjectionOnOy = (_shootX - _tagetStartOX - Mathf.Cos (Mathf.Deg2Rad * _targetAngle) * (_targetWidth / 2)) * Mathf.Tan (Mathf.Deg2Rad * (90 - _targetAngle)) + _targetDistance + _targetFirstBoneLength - Mathf.Sin (Mathf.Deg2Rad * _targetAngle) * (_targetWidth / 2);
        _rightEdgeProjectionOnOy = (_shootX - _tagetStartOX + Mathf.Cos (Mathf.Deg2Rad * _targetAngle) * (_targetWidth / 2)) * Mathf.Tan (Mathf.Deg2Rad * (90 - _targetAngle)) + _targetDistance + _targetFirstBoneLength + Mathf.Sin (Mathf.Deg2Rad * _targetAngle) * (_targetWidth / 2);
        _smallEdgeLimit = -1.0f;

        // Operator precedence matters here. The four tilted-band tests are joined by &&, and that
        // group is OR'd with the straight-band group. Multiplying by Abs(angle)/angle flips the
        // edge tests for negative angles. At angle 0 that factor is NaN, every comparison using it
        // is false, and only the round ends and the straight band can score.
        if (_shootAndCenterDistance <= _W2PowOf2 || _shootAndFirstBoneDistance <= _W2PowOf2 || (_shootY * Mathf.Abs (_targetAngle) / _targetAngle > _leftEdgeProjectionOnOy * Mathf.Abs (_targetAngle) / _targetAngle && _shootY * Mathf.Abs (_targetAngle) / _targetAngle < _rightEdgeProjectionOnOy * Mathf.Abs (_targetAngle) / _targetAngle && _shootY < _firstBoneProjectionOnOy && _shootY > _firsBoneProjectionOffset ||
            _shootX > _tagetStartOX - _targetWidth / 2 && _shootX < _tagetStartOX + _targetWidth / 2 && _shootY > _targetDistance && _shootY < _firsBoneProjectionOffset)) {
            _res = true;
        }
        return _res;
    }
}
