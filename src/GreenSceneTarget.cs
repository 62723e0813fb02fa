/*
 * An empty MonoBehaviour that adds a component type with no fields, methods or behaviour.
 */
using UnityEngine;

public class GreenSceneTarget : MonoBehaviour
{
}
