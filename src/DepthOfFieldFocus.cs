using Pelnevia.CommonInterfaces;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// The depth-of-field of a camera rig: writes the camera's focal distance into the depth of field
/// of the post-process volume under this object.
/// </summary>
public class DepthOfFieldFocus : MonoBehaviour, IDepthOfField
{
	private PostProcessVolume m_volume;

	private void Awake()
	{
		m_volume = GetComponentInChildren<PostProcessVolume>();
	}

	public void SetDOFFocalDistance(float distance)
	{
		if (m_volume == null)
		{
			m_volume = GetComponentInChildren<PostProcessVolume>();
		}
		DepthOfField depthOfField;
		// A volume without a depth-of-field setting has nothing to focus.
		if (m_volume != null && m_volume.sharedProfile.TryGetSettings(out depthOfField))
		{
			depthOfField.focusDistance.value = distance;
		}
	}
}
