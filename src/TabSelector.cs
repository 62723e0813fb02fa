/*
 * Moves UI focus when Tab is pressed, from the selected object to its Selectable's downward
 * neighbour. It does nothing when disabled, when nothing is selected or when there is no
 * neighbour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabSelector : MonoBehaviour {
    public static bool IsEnabled { get; set; }

    void Update()
    {
        if (!IsEnabled)
            return;
            
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (EventSystem.current.currentSelectedGameObject == null)
                return;

            Selectable next = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (next != null)
                next.Select();
        }
    }
}
