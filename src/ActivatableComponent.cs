using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks a UI control that its screen switches on and off as a whole (BaseScreen turns the
/// controls off during a show or hide transition): SetInteractable sets the interactable state of
/// the selectables (buttons, toggles, sliders, ...) on this object.
/// </summary>
public class ActivatableComponent : MonoBehaviour
{
    public void SetInteractable(bool interactable)
    {
        Selectable[] selectables = GetComponents<Selectable>();
        for (int i = 0; i < selectables.Length; i++)
        {
            selectables[i].interactable = interactable;
        }
    }
}
