using UnityEngine;

/// <summary>
/// Keeps the ground condition of the range.
/// </summary>
public class GrassManager : MonoBehaviour
{
    public enum GrassType
    {
        GRASS_TYPE_GREEN
    }

    public static GrassManager instance;

    public GrassType CurrentGrassType { get; set; }

    private void Awake()
    {
        instance = this;
    }
}
