/*
 * When the route-loaded event fires, activates each listed object and enables each listed
 * component, skipping null entries, then disables this component.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelnevia.Utils;
using UnityEngine.Rendering.PostProcessing;
using Rewired;
using Pelnevia.Interactions;
using Pelnevia.CoreServices;
using Pelnevia.CoreServices.Lighting;
using UnityEngine.Events;

public class TargetEnabler : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_objectsToEnable;

	[SerializeField]
	private MonoBehaviour[] m_componentsToEnable;

	[SerializeField]
	private bool m_enabled = true;
	/// <summary>
	/// The listener is registered only if m_enabled is set at Awake. Changing it later has no
	/// effect.
	/// </summary>
	private void Awake()
	{
		if (m_enabled)
		{
			EventBus.AddListener(GameEvent.RouteLoaded, new UnityAction(EnableTargets));
		}
	}

	private void EnableTargets()
	{
		for (int i = 0; i < m_objectsToEnable.Length; i++)
		{
			if (m_objectsToEnable[i] != null)
			{
				m_objectsToEnable[i].SetActive(true);
			}
		}
		for (int j = 0; j < m_componentsToEnable.Length; j++)
		{
			if (m_componentsToEnable[j] != null)
			{
				m_componentsToEnable[j].enabled = true;
			}
		}
		// Only this component is disabled. The event listener stays registered.
		enabled = false;
	}
}
