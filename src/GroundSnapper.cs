/*
 * On Awake, also in edit mode, raycasts up to 5 units along CameraConstants.Down against the
 * ground layer, ignoring triggers, and on a hit rests the object 0.1 units above the hit point;
 * with no hit it stays where it is.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GroundSnapper : MonoBehaviour {
    private int layerMask;

    private void Awake() {
        layerMask = LayerMask.GetMask(LayerNames.GroundLayerName);

        if (Physics.Raycast(transform.position, CameraConstants.Down, out RaycastHit hit, 5f, layerMask,
                QueryTriggerInteraction.Ignore)) {
            transform.position = hit.point + CameraConstants.Up * 0.1f;
        }
    }
}
