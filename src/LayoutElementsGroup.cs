/*
 * Counts the child layout elements whose own GameObject is active, ignoring whether their parents
 * are active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LayoutElementsGroup : MonoBehaviour
{
    public LayoutElement ParentElement;
    public LayoutElement[] ChildElements;

    public int GetElementsCount()
    {
        return ChildElements.Count(e => e.gameObject.activeSelf);
    }
}
