/*
 * Each frame while enabled, passes the inspector-set heading (0–360) to the camera rig's
 * SetSmoothing.
 */
using UnityEngine;

public class CameraHack:MonoBehaviour
{
	[Range(0f, 360f)]
	public float m_cameraHeading;

	private void Start()
	{
	}

	private void Update()
	{
		ScreenManager2.CameraRig.SetSmoothing(m_cameraHeading);
	}

}
