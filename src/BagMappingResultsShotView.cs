/*
 * Exposes four labels for one shot row: number, distance, offline, shape.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagMappingResultsShotView : MonoBehaviour
{
    public Text ShotNumber;
    public Text Distance;
    public Text Offline;
    public Text Shape;
}
