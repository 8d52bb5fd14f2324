using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Shows the rider's fatigue on the gameplay camera as a vignette of the post-process volume under
/// this object: 0 is no vignette, higher values darken the screen edges more.
/// </summary>
public class CameraFatigueEffect : MonoBehaviour, ICameraEffects
{
	[SerializeField]
	private float m_maxIntensity = 1f;

	private PostProcessVolume m_volume;

	public float Damping
	{
		set
		{
			if (m_volume == null)
			{
				m_volume = GetComponentInChildren<PostProcessVolume>();
			}
			Vignette vignette;
			if (m_volume != null && m_volume.sharedProfile.TryGetSettings(out vignette))
			{
				float intensity = Mathf.Clamp01(value) * m_maxIntensity;
				vignette.enabled.value = intensity > 0f;
				vignette.intensity.value = intensity;
			}
		}
	}
}
