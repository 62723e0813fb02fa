/*
 * On start, moves this object to the optional anchor's position, pins its height at 0.1, and
 * shifts the dashed child forward along local Z by half its Y scale.
 */
using UnityEngine;

public class DashedCenterLine : MonoBehaviour
{
    public GameObject initialAnchorPositionObj;
    public GameObject dashedObjOrig;

    // Start is called before the first frame update
    void Start()
    {
        if (initialAnchorPositionObj != null)
        {
            this.gameObject.transform.position = initialAnchorPositionObj.transform.position;
        }

        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, 0.1f, this.gameObject.transform.position.z);
        dashedObjOrig.transform.localPosition = Vector3.zero;
        // A child Y scale of 4 gives a Z offset of 2, placing it at (0, 0, 2).
        var normalScaleZ = dashedObjOrig.transform.localScale.y / 2;
        dashedObjOrig.transform.localPosition = new Vector3(0, 0, normalScaleZ);
    }
}
