using UnityEngine;

/// <summary>
/// An empty component that runs coroutines for code that is not a MonoBehaviour.
/// </summary>
public class CoroutinesTool : MonoBehaviour
{
}
