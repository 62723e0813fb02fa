/*
 * Decides whether a ball position counts as being on a green or a target area. Positions in feet
 * are turned into world meters offset from _ballZeroPos. Depending on the practice-area settings,
 * the answer comes from the dog-target helper using positions normalized to the fairway square,
 * from a fixed true, or from a downward raycast that samples the alpha of the hit mesh's texture.
 * A separate overload hands the check to CameraFairwayDetect and answers later through a callback.
 */
using System;
using UnityEngine;

public class GreensDetectService : MonoBehaviour
{
    [SerializeField] private Vector3 _ballZeroPos = new Vector3(118.5399f, 0.06167692f, 0f);
    [SerializeField] private float _detectHeight;
    [SerializeField] private CameraFairwayDetect _fairwayDetect;

    [SerializeField] private DogTargetHelper _dogTargetHelper;

    /// <summary>
    /// World X where the fairway area starts; ConvertToRelativePos subtracts it before normalizing.
    /// </summary>
    private const float DogTargetXZeroPos = -64.34f;
    private const float DogTargetSize = 365.76f; //fairway area size in meters

    private Ray _lastRay;

    /// <summary>
    /// Answers through the callback once the camera has sampled the position.
    /// </summary>
    public void CheckIsGreen(Vector3 pos, Action<bool> callback)
    {
        _fairwayDetect.Detect(pos, callback);
    }
    
    public bool CheckIsGreen(double posXfeet, double posZfeet)
    {
        // These game modes never count a landing as on the green.
        switch (CGameManager.instance.currentGameType)
        {
            case CGameManager.GAME_RULES_TYPE.BagMapping:
            case CGameManager.GAME_RULES_TYPE.WedgeMatrix:
            case CGameManager.GAME_RULES_TYPE.Bullseye:
            case CGameManager.GAME_RULES_TYPE.ClosestToPin:
            case CGameManager.GAME_RULES_TYPE.LongDrive:
                return false;
        }
        
        if (CGameManager.instance.UiHolder.PracticeAreaSettingsView.IsFairwayEnabled)
        {
            var posMeters = ConvertFromFeetToMeters(posXfeet, posZfeet);
            var relativePos = ConvertToRelativePos(posMeters);
            // With the fairway shown, a position counts as green only when the helper does not
            // report it on target.
            return !_dogTargetHelper.CheckTarget(relativePos.x, relativePos.y);
        }
        else if (CGameManager.instance.UiHolder.PracticeAreaSettingsView.IsPracticeGreenEnabled)
        {
            return true;
        }
        
        // With neither fairway nor practice green enabled, the answer comes from the texture test
        // in CheckIsHit.
        return CheckIsHit(ConvertFromFeetToMeters(posXfeet, posZfeet));
    }
    
    public bool CheckIsHit(Vector3 pos)
    {
        if (CGameManager.instance.UiHolder.PracticeAreaSettingsView.IsFairwayEnabled)
        {
            var relativePos = ConvertToRelativePos(pos);
            return _dogTargetHelper.CheckTarget(relativePos.x, relativePos.y);
        }

        // Casts down from _detectHeight and only counts hits within 3 units on the environment
        // layer.
        _lastRay = new Ray(new Vector3(pos.x, _detectHeight, pos.z), Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(_lastRay, out hit, 3f, LayerMask.GetMask("Driving Range Environment")))
        {
            var meshRenderer = hit.transform.gameObject.GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                var texture = meshRenderer.material.GetTexture("_MainTex") as Texture2D;
                if(texture == null) return false;
                // Maps the hit's UV coordinates to texel indices; a texel with alpha close to 1
                // counts as a hit, and a missing texture counts as a miss.
                var pixelUVx = Mathf.RoundToInt(texture.width * hit.textureCoord.x);
                var pixelUVy = Mathf.RoundToInt(texture.height * hit.textureCoord.y);
                if (texture.GetPixel(pixelUVx, pixelUVy).a.NearEquals(1f, 4))
                    return true;
            }
        }
        return false;
    }

    private Vector3 ConvertFromFeetToMeters(double posXfeet, double posZfeet)
    {
        // 0.3048 meters per foot. A reading of 100 ft along X adds 30.48 m, giving X about 149.02;
        // Y stays at the ball's zero height.
        return _ballZeroPos + new Vector3((float)posXfeet * 0.3048f, 0f, (float)posZfeet * 0.3048f);
    }

    public Vector2 ConvertToRelativePos(Vector3 posMeters)
    {
        // Normalizes to the fairway square: _ballZeroPos.x 118.54 gives (118.54 + 64.34) / 365.76,
        // about 0.5, and Z 0 gives 0.
        float posX = (posMeters.x - DogTargetXZeroPos) / DogTargetSize;
        float posZ = (posMeters.z) / DogTargetSize;

        return new Vector2(posX, posZ);
    }
}
