/*
 * Each frame, this object is placed on the local z axis at the parent orbit camera's Distance
 * minus m_distanceToCharacter, so a distance of 8 and an offset of 5 give z 3.
 */
using UnityEngine;

public class CameraDistanceFollower : MonoBehaviour
{
	private OrbitCameraController m_cameraController;
	private Transform m_trans;

	[SerializeField]
	private float m_distanceToCharacter = 5f;

	void Start()
	{
		m_trans = transform;
		m_cameraController = GetComponentInParent<OrbitCameraController>();
	}

	void Update()
	{
		m_trans.localPosition = new Vector3(0.0f, 0.0f, m_cameraController.Distance - m_distanceToCharacter);
	}
}
