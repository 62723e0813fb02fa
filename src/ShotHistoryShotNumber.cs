/*
 * Holds the shot number and hand label references for one history row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShotHistoryShotNumber : MonoBehaviour
{
    public Text ShotNumber;
    public Text Hand;
}
