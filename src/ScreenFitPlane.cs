/*
 * Scales this plane, a child of a camera, to fill that camera's view at its local depth, and fits
 * it again whenever SuggestedResolutionChanged fires.
 */
using UnityEngine;
using Pelnevia.Framework.EventSystem;

public class ScreenFitPlane : MonoBehaviour
{	
	Camera m_mainCamera;
	Transform m_mainCameraTrans;
	Renderer m_renderer;

	public void SetVisible(bool isVisible)
	{
		// The renderer is fetched lazily so visibility can be set before Start.
		if (m_renderer == null)
		{
			m_renderer = GetComponent<Renderer>();
		}
		
		m_renderer.enabled = isVisible;
	}

	void Start ()
	{
		m_mainCamera = transform.parent.GetComponent<Camera>();
		m_mainCameraTrans = m_mainCamera.transform;
		EventBus.AddListener(GameEvent.SuggestedResolutionChanged, ScaleBackdrop);
		ScaleBackdrop();
	}

	void ScaleBackdrop()
	{
		// This is half the view height at depth z, from the vertical field of view: 60° and z 10
		// give tan 30° × 10 ≈ 5.77.
		float distance = Mathf.Tan(m_mainCamera.fieldOfView * 0.5F * Mathf.Deg2Rad) * transform.localPosition.z;
		float distanceX = distance;
		
		int maxDimension;
		int minDimension;
		
		if (Screen.width > Screen.height)
		{
			maxDimension = Screen.width;
			minDimension = Screen.height;
		}
		else
		{
			maxDimension = Screen.height;
			minDimension = Screen.width;
		}
		
		// The width uses the longer over the shorter screen side in either orientation, so
		// 1920×1080 gives 5.77 × 1.78 ≈ 10.26.
		distanceX *= maxDimension / (float)minDimension;
		
		// Multiplying by 2 turns half-extents into full size, and the extra 0.1 adds a 5% margin.
		transform.localScale = new Vector3(distanceX * 2.1f, distance * 2.1f, 1);
	}
	
}
