using UnityEngine;
using System.Collections;
using Pelnevia.Downhill;

/// <summary>
/// Takes over the play camera and pins it to this object's transform.
/// </summary>
public class CameraAttacher : MonoBehaviour
{
    System.Collections.IEnumerator Start()
    {
        // Two-second wait for the play camera to be spawned; if it is not there by then, the
        // lookup repeats each frame until it is.
        yield return new WaitForSeconds(2.0f);
        GameObject camera;
        while ((camera = GameObject.Find("PlayCamera(Clone)")) == null)
        {
            yield return null;
        }

        // Both controllers are turned off so they do not move the camera away from its new parent.
        camera.GetComponent<CameraController>().enabled = false;
        camera.GetComponent<OrbitCameraController>().enabled = false;

        camera.transform.SetParent(transform);
        camera.transform.localPosition = Vector3.zero;
        camera.transform.localRotation = Quaternion.identity;
    }
}
