/*
 * Pointer down sets the held flag and pointer up or disabling clears it; IsPressed reads the flag
 * and GetInput maps it to 1 or 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelnevia.Downhill.Input
{
    /// <summary>
    /// On-screen pedal (accelerate or brake): full input while held.
    /// </summary>
    public class PedalButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool m_isPressed;

        public bool IsPressed()
        {
            return m_isPressed;
        }

        public float GetInput()
        {
            return m_isPressed ? 1f : 0f;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            m_isPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_isPressed = false;
        }

        /// <summary>
        /// Clearing the flag here means the pedal reads 0 when it is enabled again, whatever
        /// pointer events it missed meanwhile.
        /// </summary>
        private void OnDisable()
        {
            m_isPressed = false;
        }
    }
}
