/*
 * Instantiates the long-drive bigboards prefab from Resources and moves it to the serialized
 * _initPosition on Start; DestroyView removes it.
 */
using UnityEngine;

public class LongDriveBigboardsView : MonoBehaviour
{
    private const string PrefabPath = "LongDrive/LongDriveChallengeBigboards";

    [SerializeField]
    private Vector3 _initPosition;

    public static LongDriveBigboardsView Create()
    {
        GameObject view = Instantiate(Resources.Load<GameObject>(PrefabPath));
        return view.GetComponent<LongDriveBigboardsView>();
    }

    public void DestroyView()
    {
        Destroy(gameObject);
    }

    private void Start()
    {
        transform.position = _initPosition;
    }
}
