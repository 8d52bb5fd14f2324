/*
 * Blends the sun light's intensity, color and shadow strength from post-process volumes carrying a
 * SunParameter, based on the active camera's position. Each frame it syncs a list of influences
 * with the volumes active for the camera's PostProcessLayer, weights each by distance, then lerps
 * from the default parameters through them in ascending priority. Until a layer on an active
 * camera is found, a frame only looks it up and leaves the light unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class SunLightBlender : MonoBehaviour
{
	[SerializeField]
	private SunParameter.SunParams m_defaultSunParams;

	private Light sunLight;

	private PostProcessLayer postProcessLayer;

	/// <summary>
	/// Reused each frame as the output buffer for the active-volume query.
	/// </summary>
	private List<PostProcessVolume> activeVolumes;

	private List<SunLightBlender.VolumeInfluence> influences;

	private void Start()
	{
		this.activeVolumes = new List<PostProcessVolume>();
		this.influences = new List<SunLightBlender.VolumeInfluence>();
		this.sunLight = base.GetComponent<Light>();
	}

	private void Update()
	{
		if (this.postProcessLayer == null || !this.postProcessLayer.gameObject.activeInHierarchy)
		{
			this.postProcessLayer = ScreenManager2.ActiveCameraRig.TargetCamera.GetComponent<PostProcessLayer>();
			return;
		}
		this.activeVolumes.Clear();
		PostProcessManager.instance.GetActiveVolumes(this.postProcessLayer, this.activeVolumes, true, true);
		// Drops influences whose volume left the active set; new ones added next get a null Sun
		// when the volume lacks a SunParameter, and later loops skip those.
		this.influences.RemoveAll((SunLightBlender.VolumeInfluence influence) => !this.activeVolumes.Exists((PostProcessVolume volume) => influence.Volume == volume));
		for (int i = 0; i < this.activeVolumes.Count; i++)
		{
			if (!this.influences.Exists((SunLightBlender.VolumeInfluence influence) => influence.Volume == this.activeVolumes[i]))
			{
				SunParameter component = this.activeVolumes[i].GetComponent<SunParameter>();
				SunLightBlender.VolumeInfluence item = new SunLightBlender.VolumeInfluence();
				item.Volume = this.activeVolumes[i];
				item.Sun = component;
				this.influences.Add(item);
			}
		}
		Vector3 position = ScreenManager2.ActiveCameraRig.TargetCamera.transform.position;
		for (int j = 0; j < this.influences.Count; j++)
		{
			if (this.influences[j].Sun != null)
			{
				// VolumeInfluence is a struct, so the element is copied, updated and written back;
				// setting the weight through the list indexer would not compile.
				SunLightBlender.VolumeInfluence value = this.influences[j];
				value.Weight = this.influences[j].Sun.GetInfluence(position);
				this.influences[j] = value;
			}
		}
		// Highest priority first, so the reverse loop below visits the lowest first.
		this.influences.Sort((SunLightBlender.VolumeInfluence first, SunLightBlender.VolumeInfluence second) => second.Volume.priority.CompareTo(first.Volume.priority));
		SunParameter.SunParams defaultSunParams = this.m_defaultSunParams;
		// Ends as the highest priority among volumes weighted above 0.999, or 0 when none is.
		float maxPriority = 0f;
		for (int k = 0; k < this.influences.Count; k++)
		{
			if (!(this.influences[k].Sun == null))
			{
				if (this.influences[k].Weight > 0.999f)
				{
					maxPriority = Mathf.Max(maxPriority, this.influences[k].Volume.priority);
				}
			}
		}
		// Lower-priority volumes are lerped first and higher ones last, so a higher volume at
		// weight 1 hides those before it. The continue skips everything below the top fully covering
		// priority.
		for (int l = this.influences.Count - 1; l > -1; l--)
		{
			if (!(this.influences[l].Sun == null))
			{
				if (this.influences[l].Volume.priority < maxPriority)
				{
					continue;
				}
				// Example: default intensity 1, volume intensity 2, weight 0.5 gives 1.5, which
				// the next higher-priority volume lerps from.
				defaultSunParams.m_intensity = Mathf.Lerp(defaultSunParams.m_intensity, this.influences[l].Sun.m_params.m_intensity, this.influences[l].Weight);
				defaultSunParams.m_shadowStrength = Mathf.Lerp(defaultSunParams.m_shadowStrength, this.influences[l].Sun.m_params.m_shadowStrength, this.influences[l].Weight);
				defaultSunParams.m_color = Color.Lerp(defaultSunParams.m_color, this.influences[l].Sun.m_params.m_color, this.influences[l].Weight);
			}
		}
		this.sunLight.intensity = defaultSunParams.m_intensity;
		this.sunLight.color = defaultSunParams.m_color;
		this.sunLight.shadowStrength = defaultSunParams.m_shadowStrength;
	}

	private struct VolumeInfluence
	{
		public float Weight;

		public PostProcessVolume Volume;

		public SunParameter Sun;
	}
}
