/*
 * Draws an on-screen touch joystick: a stick image anchored at the touch start and a direction
 * image animated toward the touch. SetTouchVisual scales screen positions into canvas units with a
 * factor that ComputeLayout measures one frame after start or a resize; pause, restart and finish
 * hide both images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// draws the on-screen joystick for touch devices

public class TouchJoystick : MonoBehaviour {

    [SerializeField] Image m_touchImage;
    [SerializeField] Image m_touchDirectionImage;

    [SerializeField] float m_dragAnimSpeed = 1;

    Vector2 dragStart;
    bool isVisible;

    Vector2 viewCenter;
    Vector2 screenToCanvas;

    RectTransform overlayRect;

    void OnEnable() {
        EventBus.AddListener(GameEvent.RacePaused, HideTouch);
        EventBus.AddListener(GameEvent.RaceRestarted, HideTouch);
        EventBus.AddListener(GameEvent.RaceFinished, HideTouch);
        EventBus.AddListener(GameEvent.ScreenResized, UpdateLayout);
    }

    void OnDisable() {
        EventBus.RemoveListener(GameEvent.RacePaused, HideTouch);
        EventBus.RemoveListener(GameEvent.RaceRestarted, HideTouch);
        EventBus.RemoveListener(GameEvent.RaceFinished, HideTouch);
        EventBus.RemoveListener(GameEvent.ScreenResized, UpdateLayout);
    }

    void Start() {

        overlayRect = OverlayManager.OverlayCanvas.GetComponent<RectTransform>();

        UpdateLayout();

        // Starts true so the next hidden call counts as a change and disables both images.
        isVisible = true;

        SetTouchVisual(false, ScreenAnchors.Origin, true, true, true);
    }

    void UpdateLayout() {
        StartCoroutine("ComputeLayout");
    }

    IEnumerator ComputeLayout() {
        yield return null;

        // Canvas units per screen pixel, e.g. an 800-wide canvas on a 1600-pixel screen gives 0.5.
        screenToCanvas = new Vector2(
            overlayRect.rect.width / Screen.width,
            overlayRect.rect.height / Screen.height
        );

        viewCenter = overlayRect.sizeDelta * 0.5f;
    }

    void HideTouch() {
        SetTouchVisual(false, ScreenAnchors.Origin, false, false, false);
    }

    public void SetTouchVisual(bool visible, Vector2 position, bool animateFromStart, bool allowX, bool allowY) {
        position.Scale(screenToCanvas);

        // Drag start is captured only when visibility changes, so it stays fixed while the touch
        // is held.
        if (isVisible != visible) {

            // store drag start
            dragStart = position;

            // show or hide
            m_touchImage.enabled = visible;
            m_touchDirectionImage.enabled = visible;

            // position on first frame
            m_touchImage.rectTransform.anchoredPosition = dragStart;
        }

        if (visible) {

            // A locked axis keeps the drag start coordinate.
            if (allowX == false) {
                position.x = dragStart.x;
            }

            if (allowY == false) {
                position.y = dragStart.y;
            }

            // The direction image cycles every m_dragAnimSpeed seconds; with speed 1 at time 3.25
            // its lerp factor is 0.625 from view center here, or 0.25 from drag start otherwise.
            if (animateFromStart == false) {

                // nothing to animate, just update stick position
                m_touchImage.rectTransform.anchoredPosition = position;

                // animation always towards view space center
                m_touchDirectionImage.rectTransform.anchoredPosition = Vector2.Lerp(viewCenter, position, 0.5f + 0.5f * (Time.time % m_dragAnimSpeed) / m_dragAnimSpeed);

            } else {

                // animation always towards actual drag start/recalibration
                m_touchDirectionImage.rectTransform.anchoredPosition = Vector2.Lerp(dragStart, position, (Time.time % m_dragAnimSpeed) / m_dragAnimSpeed);
            }
        }

        // Remembered for the next call's change check.
        isVisible = visible;
    }
}
