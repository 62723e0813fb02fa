/*
 * Holds the club transform that each derived graphic view rotates.
 */
using UnityEngine;

abstract public partial class ClubDataGraphicBase : MonoBehaviour
{
    #region FIELDS

    [SerializeField] protected Transform _activeClub;

    #endregion
}
