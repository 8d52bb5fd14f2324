using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelnevia.Downhill.Input
{
    /// <summary>
    /// Touch area for steering. While a finger is down it gives the screen position where the touch
    /// started and where it is now; GetInput gives the sideways tilt of the device.
    /// </summary>
    public class SteerInput : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        private bool m_isTouched;
        private Vector2 m_touchStartPosition;
        private Vector2 m_touchPosition;

        public bool IsActive()
        {
            return m_isTouched;
        }

        /// <summary>
        /// Sideways tilt of the device, -1 (left) to 1 (right) at 90°.
        /// </summary>
        public float GetInput()
        {
            return Mathf.Clamp(UnityEngine.Input.acceleration.x, -1f, 1f);
        }

        public Vector2 GetTouchPosition()
        {
            return m_touchPosition;
        }

        public Vector2 GetTouchStartPosition()
        {
            return m_touchStartPosition;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            m_isTouched = true;
            m_touchStartPosition = eventData.position;
            m_touchPosition = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            m_touchPosition = eventData.position;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_isTouched = false;
        }

        private void OnDisable()
        {
            m_isTouched = false;
        }
    }
}
