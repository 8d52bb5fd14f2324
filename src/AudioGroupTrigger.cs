/*
 * Plays the configured clip group each time the event system triggers this responder, positioned
 * at this transform only for 3D groups.
 */
using UnityEngine;
using Pelnevia.Framework.Audio;

public class AudioGroupTrigger : MonoBehaviour, EventResponder
{
	[SerializeField]
	AudioClipGroup m_audioClipGroup;
	[SerializeField]
	float m_volume = 1f;

	public void OnTriggered(AudioEventData eventData)
	{
		// With event data, its extraParam is passed on to the play call; without it, the call
		// leaves that argument out.
		if (eventData != null)
		{
			AudioPlayer.Play(m_audioClipGroup, m_volume, m_audioClipGroup.Is3DSound ? transform : null, eventData.extraParam);
		}
		else
		{
			AudioPlayer.Play(m_audioClipGroup, m_volume, m_audioClipGroup.Is3DSound ? transform : null);
		}
	}

	public void Reset()
	{
	}
}
