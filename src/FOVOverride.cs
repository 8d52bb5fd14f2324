/*
 * Waits frame by frame until an object named "PlayCamera(Clone)" with a Camera exists, then sets
 * its field of view to m_fov once.
 */
using System.Collections;
using System.Collections.Generic;
using Pelnevia.Downhill;
using UnityEngine;

public class FOVOverride : MonoBehaviour
{
    [SerializeField]
    private float m_fov = 60f;

    System.Collections.IEnumerator Start()
    {
        Camera cam = null;
        while (cam == null)
        {
            var go = GameObject.Find("PlayCamera(Clone)");
            if (go != null)
            {
                cam = go.GetComponent<Camera>();
            }
            yield return null;
        }

        cam.fieldOfView = m_fov;
    }
}
