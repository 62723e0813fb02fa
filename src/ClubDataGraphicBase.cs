/*
 * Shows one of five club graphics for a named club and orients it for right- or left-handed
 * players. SetClubImage hides all five, maps the name to a type and the type to one of five slots,
 * and makes that slot's transform the active, visible club. It then mirrors the club with a
 * negative x scale for lefties and rotates it to its default angle, negated for lefties. Default
 * angles are read once, lazily, from each club's first child on the first rotation lookup.
 */
using UnityEngine;

public partial class ClubDataGraphicBase : MonoBehaviour
{
    [SerializeField] private Transform _driverClub;
    [SerializeField] private Transform _woodClub;
    [SerializeField] private Transform _hybridClub;
    [SerializeField] private Transform _ironClub;
    [SerializeField] private Transform _putterClub;

    /// <summary>
    /// Set by Init so the default angles are captured only once.
    /// </summary>
    private bool _isInited = false;

    #region defaultAngles

    private float driverDefaultAngle, 
        woodDefaultAngle,
        hybridDefaultAngle,
        ironDefaultAngle,
        putterDefaultAngle;

    #endregion


    private void Init()
    {
        if (_isInited)
            return;

        driverDefaultAngle = -_driverClub.GetChild(0).rotation.eulerAngles.z;
        woodDefaultAngle = -_woodClub.GetChild(0).rotation.eulerAngles.z;
        hybridDefaultAngle = -_hybridClub.GetChild(0).rotation.eulerAngles.z;
        ironDefaultAngle = -_ironClub.GetChild(0).rotation.eulerAngles.z;
        putterDefaultAngle = -_putterClub.GetChild(0).rotation.eulerAngles.z;

        _isInited = true;
    }

    public void SetClub(string clubName, bool isLefty)
    {
        SetClubImage(clubName, isLefty);
    }

    private void SetClubImage(string clubName, bool isLefty)
    {
        _driverClub.gameObject.SetActive(false);
        _woodClub.gameObject.SetActive(false);
        _hybridClub.gameObject.SetActive(false);
        _ironClub.gameObject.SetActive(false);
        _putterClub.gameObject.SetActive(false);

        string clubID = Club.GetClubIDFromName(clubName);
        string type = Club.GetTypeFromID(clubID ?? Club.UNDEFINED);

        if (type != null)
        {
            // A club the catalogue does not know, or a type the table lacks, is shown as Undefined
            // is, so _activeClub is always set.
            int index =
                ClubTypeIndices.TryGetValue(type, out int typeIndex)
                    ? typeIndex
                    : 0;

            // Indices 0 to 4 follow the five club transforms in declaration order.
            switch (index)
            {
                case 0:
                    _activeClub = _driverClub;
                    _driverClub.gameObject.SetActive(true);
                    break;
                case 1:
                    _activeClub = _woodClub;
                    _woodClub.gameObject.SetActive(true);
                    break;
                case 2:
                    _activeClub = _hybridClub;
                    _hybridClub.gameObject.SetActive(true);
                    break;
                case 3:
                    _activeClub = _ironClub;
                    _ironClub.gameObject.SetActive(true);
                    break;
                case 4:
                    _activeClub = _putterClub;
                    _putterClub.gameObject.SetActive(true);
                    break;
            }
        }

        // For example, a default angle of 30 gives x scale 1 and z rotation 30 for a right-handed
        // player, and x scale -1 with z rotation -30 for a left-handed one.
        _activeClub.localScale = new Vector3(isLefty == false ? 1 : -1, 1, 1);
        _activeClub.localRotation = Quaternion.Euler(0, 0, isLefty == false ? GetDefaultClubRotation() : GetDefaultClubRotation() * -1);
    }

    private static System.Collections.Generic.Dictionary<string, int> ClubTypeIndices
    {
        get
        {
            // Built on first access and cached in a static field shared by every instance. Several
            // types share a slot: Iron, Wedge and Sand Wedge all show the iron graphic, and
            // Undefined shows the driver.
            return _clubTypeIndices ?? (_clubTypeIndices = new System.Collections.Generic.Dictionary<string, int>(8)
            {
                {"Undefined", 0},
                {"Driver", 0},
                {"Wood", 1},
                {"Hybrid", 2},
                {"Iron", 3},
                {"Wedge", 3},
                {"Sand Wedge", 3},
                {"Putter", 4}
            });
        }
    }

    private static System.Collections.Generic.Dictionary<string, int> _clubTypeIndices;
    
    private float GetDefaultClubRotation()
    {
        if (!_isInited)
            Init();

        // Compares by reference, so an active club that matches none of the five gets rotation 0.
        if (_activeClub == _driverClub)
            return driverDefaultAngle;
        else if (_activeClub == _woodClub)
            return woodDefaultAngle;
        else if (_activeClub == _hybridClub)
            return hybridDefaultAngle;
        else if (_activeClub == _ironClub)
            return ironDefaultAngle;
        else if (_activeClub == _putterClub)
            return putterDefaultAngle;
        else
            return 0;
    }
}
