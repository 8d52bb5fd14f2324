/*
 * Streams pooled prefab instances in and out around the camera. Initialize puts placement entries
 * into a spatial grid and builds one pool per prefab ID, then waits for the route-loaded event to
 * start a coroutine. Each frame that coroutine runs either a deactivation pass, which returns
 * instances outside an enlarged exclusion wedge, or an activation pass, which gathers grid
 * candidates on one call and queues those inside the include wedge on the next. Queued entries are
 * sorted nearest the player first and enabled up to a per-frame cap. The active and queued flags
 * on each entry are the state these passes share.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Pelnevia.Framework;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Pelnevia.Downhill.TrackElements.SceneManagement;
using Pelnevia.Downhill.SaveServices.MemorySerializer;
using Pelnevia.Utils.MathematicalFunctions;
using Debug = UnityEngine.Debug;
using Pelnevia.Downhill.TerrainSystem.Runtime;

[ExecuteInEditMode]
public class PrefabPoolManager : MonoBehaviour
{
	private const int PoolCapacity = 64;

	[SerializeField]
	private PrefabMetaDataCollection m_prefabMetaDataCollection;

	[Tooltip("Keep out-of-bounds prefabs visible instead of disabling them.")]
	[SerializeField]
	private bool m_keepInactiveVisible;

	[Tooltip("Radial distance around the camera. Should be at least max speed/s, increase for long shadows!")]
	[SerializeField]
	private float m_includeMarginAroundCamera = 15f;

	[Tooltip("Vertical include distance above and below the camera.")]
	[SerializeField]
	private float m_verticalIncludeMarginAroundCamera = 10f;

	/// <summary>
	/// Scales the radial, distance and shadow margins for the deactivation wedge so objects near
	/// the edge do not toggle every frame. With the defaults, the radius goes from 15 to 16.5, the
	/// distance from 150 to 165, and the vertical range widens by (1.1 - 1) * 10 = 1 on each side.
	/// </summary>
	[Tooltip("Extended distance to disable objects (to avoid flickering).")]
	[SerializeField]
	private float m_disableFactor = 1.1f;

	[Tooltip("Maximum distance to display prefabs! Adjust for scenes with large vistas.")]
	[SerializeField]
	private float m_maxAssetDistance = 150f;

	[Tooltip("Maximum height of shadow casting objects to be included!")]
	[SerializeField]
	private float m_maxShadowcasterHight = 8f;

	[Tooltip("Maximum distance to include shadow casting objects.")]
	[SerializeField]
	private float m_maxShadowcasterIncludeDistance = 50f;

	[Tooltip("Maximum prefabs to create/move per frame (for hard resets this is infinit).")]
	[SerializeField]
	private int m_maxEnablePerFrame = 25;

	[Tooltip("Maximum prefabs to check for removal per frame (for hard resets this is infinit).")]
	[SerializeField]
	private int m_maxCheckedForDisablePerFrame = 128;

	/// <summary>
	/// Holds entries by their x and z positions, so the activation pass can collect candidates
	/// inside a rectangle.
	/// </summary>
	private SpatialGrid<PrefabMetaData> m_spatialGrid;

	private Dictionary<int, PrefabPool> m_pools;

	private VisibilityTracker m_visibilityTracker;

	private Action m_onReady;

	private bool m_hardReset;

	private int m_processedCount;

	/// <summary>
	/// Filled in the gather half of the activation pass and tested in the following activation
	/// call.
	/// </summary>
	private List<PrefabMetaData> m_candidates;

	/// <summary>
	/// Entries flagged as queued that wait for EnablePrefab. After each test pass they are sorted
	/// by squared distance to the player, nearest first.
	/// </summary>
	private List<PrefabMetaData> m_enableQueue;

	private Vector3 m_playerPosition;

	private Bounds m_includeBounds;

	private ProximityQuery m_includeQuery;

	private ProximityQuery m_excludeQuery;

	/// <summary>
	/// Kept across frames so each deactivation pass resumes at the pool after the last one it
	/// visited.
	/// </summary>
	private Dictionary<int, PrefabPool>.Enumerator m_poolEnumerator;

	private Transform m_sun;

	private Vector3 m_shadowOffset;

	private FloatRange m_verticalRange;

	private FloatRange m_extendedVerticalRange;

	/// <summary>
	/// Toggled on every CheckForActivation call. True means the next call collects candidates;
	/// false means it tests them.
	/// </summary>
	private bool m_gatherPhase = true;

	public void Initialize(Action onReady)
	{
		m_prefabMetaDataCollection.ClearFlags();
		m_pools = new Dictionary<int, PrefabPool>(16);
		m_candidates = new List<PrefabMetaData>(256);
		m_enableQueue = new List<PrefabMetaData>(256);
		// Evaluates to 7 (log2 of 128) and is passed to the grid as its cell power.
		int cellPower = Mathf.RoundToInt(Mathf.Log(128f, 2f));
		m_spatialGrid = new SpatialGrid<PrefabMetaData>(SceneTerrainInstance.GetActiveArea(), cellPower, 16, false);
		m_includeQuery = null;
		m_excludeQuery = null;
		int count = m_prefabMetaDataCollection.m_prefabMetaData.Count;
		// An object tagged Sun must exist before Initialize, because ComputeShadowOffset on the
		// next line reads its transform.
		GameObject sun = GameObject.FindWithTag("Sun");
		m_sun = sun.transform;
		m_shadowOffset = ComputeShadowOffset();
		// Only entries whose prefab ID has a prefab go into the grid, so every queued entry has a
		// pool. Pools are created once per distinct prefab ID, each with room for 64 objects.
		for (int i = 0; i < count; i++)
		{
			Vector3 position = m_prefabMetaDataCollection.m_prefabMetaData[i].position;
			int prefabID = m_prefabMetaDataCollection.m_prefabMetaData[i].prefabID;
			if (m_prefabMetaDataCollection.m_prefabsID.Contains(prefabID))
			{
				m_spatialGrid.Add(position.x, position.z, m_prefabMetaDataCollection.m_prefabMetaData[i]);
			}
			if (m_pools.ContainsKey(prefabID))
			{
				continue;
			}
			int prefabIndex = m_prefabMetaDataCollection.m_prefabsID.IndexOf(prefabID);
			if (prefabIndex >= 0)
			{
				m_pools.Add(prefabID, new PrefabPool(m_prefabMetaDataCollection.m_prefabsGO[prefabIndex], PoolCapacity, gameObject.scene, false, !m_keepInactiveVisible, true));
			}
			else
			{
				Logger.LogWarning("Missing prefab in PrefabMetaDataCollection!");
			}
		}
		// Taken only after every pool has been added, so the deactivation round-robin covers all
		// pools.
		m_poolEnumerator = m_pools.GetEnumerator();
		m_onReady = onReady;
		// The route-loaded event starts the pooling loop. Either hard-reset event makes the next
		// frame place everything at once.
		EventBus.AddListener(GameEvent.RouteLoaded, new UnityAction(OnGameStarted));
		EventBus.AddListener(ArrowEventKind.PrefabPoolHardReset, new UnityAction(OnHardReset));
		EventBus.AddListener(GameEvent.PrefabPoolHardReset, new UnityAction(OnHardReset));
	}

	private void OnDestroy()
	{
		EventBus.RemoveListener(GameEvent.RouteLoaded, new UnityAction(OnGameStarted));
		EventBus.RemoveListener(ArrowEventKind.PrefabPoolHardReset, new UnityAction(OnHardReset));
		EventBus.RemoveListener(GameEvent.PrefabPoolHardReset, new UnityAction(OnHardReset));
		StopCoroutine(PoolingLoop());
		if (m_pools != null)
		{
			// On destruction, every pool is walked and its objects are destroyed.
			m_poolEnumerator = m_pools.GetEnumerator();
			while (m_poolEnumerator.MoveNext())
			{
				m_poolEnumerator.Current.Value.DestroyAll();
			}
		}
	}

	/// <summary>
	/// Removes its own listener, so the loop is started only once. The first iteration runs as a
	/// hard reset.
	/// </summary>
	private void OnGameStarted()
	{
		m_hardReset = true;
		EventBus.RemoveListener(GameEvent.RouteLoaded, new UnityAction(OnGameStarted));
		StartCoroutine(PoolingLoop());
	}

	private IEnumerator PoolingLoop()
	{
		// With no pools the coroutine still reports readiness once, then ends without looping.
		if (m_pools.Count < 1)
		{
			Logger.LogWarning(LogLevel.Warning, "Disabling SceneAssetManager loop as there are no objects to pool!");
			if (m_onReady != null)
			{
				m_onReady();
				m_onReady = null;
			}
		}
		else
		{
			bool alternatePass = true;
			while (true)
			{
				m_shadowOffset = ComputeShadowOffset();
				// Runs on the first iteration, before the hard-reset block places any prefabs.
				if (m_onReady != null)
				{
					m_onReady();
					m_onReady = null;
				}
				// A hard reset waits for the end of the frame. It uses the include query for
				// exclusion, so no enlarged margin applies. It runs deactivation and a forced
				// activation that gathers and tests in one call. Because m_hardReset stays true
				// until after EnableQueued, the whole queue is enabled this frame.
				if (m_hardReset)
				{
					yield return new WaitForEndOfFrame();
					ScreenManager2.CameraRig.ComputeFocusWedge(m_includeMarginAroundCamera, m_maxAssetDistance, m_shadowOffset, ref m_includeQuery);
					m_excludeQuery = m_includeQuery;
					UpdateVerticalRanges();
					CheckForDeactivation();
					CheckForActivation(true);
				}
				// Frames alternate between deactivation and activation. Activation also alternates
				// between gathering and testing, so a candidate gathered on one frame is tested
				// two frames later.
				if (alternatePass)
				{
					ScreenManager2.CameraRig.ComputeFocusWedge(m_includeMarginAroundCamera * m_disableFactor, m_maxAssetDistance * m_disableFactor, m_shadowOffset * m_disableFactor, ref m_excludeQuery);
					UpdateVerticalRanges();
					CheckForDeactivation();
				}
				else
				{
					ScreenManager2.CameraRig.ComputeFocusWedge(m_includeMarginAroundCamera, m_maxAssetDistance, m_shadowOffset, ref m_includeQuery);
					UpdateVerticalRanges();
					CheckForActivation(false);
				}
				alternatePass = !alternatePass;
				EnableQueued();
				m_hardReset = false;
				yield return null;
			}
		}
	}

	private void UpdateVerticalRanges()
	{
		m_verticalRange = ScreenManager2.CameraRig.GetVerticalRange(m_verticalIncludeMarginAroundCamera);
		m_extendedVerticalRange = m_verticalRange;
		// The deactivation range gets the same relative enlargement as the radial margins. For
		// example, (1.1 - 1) * 10 adds 1 unit below and 1 above.
		float extraMargin = (m_disableFactor - 1f) * m_verticalIncludeMarginAroundCamera;
		m_extendedVerticalRange.SetLowerLimit(m_extendedVerticalRange.GetLowerLimit() - extraMargin);
		m_extendedVerticalRange.SetUpperLimit(m_extendedVerticalRange.GetUpperLimit() + extraMargin);
	}

	private void CheckForDeactivation()
	{
		// The counter adds up what ReturnUnkept returns and stops at
		// m_maxCheckedForDisablePerFrame. Each pool is visited at most once per call because
		// poolsLeft starts at the pool count. For example, if the first pool returns 140, the loop
		// ends after that pool.
		int i = 0;
		int poolsLeft = m_pools.Count;
		while (i < m_maxCheckedForDisablePerFrame)
		{
			// Wraps to the first pool when the enumerator runs out, so the pass cycles through the
			// pools across frames.
			if (!m_poolEnumerator.MoveNext())
			{
				m_poolEnumerator = m_pools.GetEnumerator();
				m_poolEnumerator.MoveNext();
			}
			i += m_pools[m_poolEnumerator.Current.Key].ReturnUnkept(ShouldStayActive);
			poolsLeft--;
			if (poolsLeft <= 0)
			{
				break;
			}
		}
		DebugGraph.MultiLog("prefabPooling", UnityEngine.Color.red, i, "Checked for Deactivation");
	}

	private void CheckForActivation(bool force)
	{
		if (m_gatherPhase || force)
		{
			// The focus bounds are projected onto the x-z plane to collect grid entries in that
			// rectangle.
			Bounds includeBounds = ScreenManager2.CameraRig.GetFocusBounds(m_includeMarginAroundCamera, m_maxAssetDistance, m_shadowOffset);
			m_includeBounds = includeBounds;
			m_candidates.Clear();
			m_spatialGrid.Collect(new Rect(includeBounds.min.x, includeBounds.min.z, includeBounds.size.x, includeBounds.size.z), ref m_candidates);
		}
		if (!m_gatherPhase || force)
		{
			int checkedCount = 0;
			int queuedCount = 0;
			bool anyQueued = false;
			for (int i = 0; i < m_candidates.Count; i++)
			{
				// Skipping active or already queued entries keeps one entry from being placed or
				// queued twice.
				if (m_candidates[i].active || m_candidates[i].queued)
				{
					continue;
				}
				if (IsInVerticalRange(m_candidates[i].position.y, false))
				{
					m_includeQuery.SetPoint(Vector2D.Convert(m_candidates[i].position));
					// An entry is queued only if it lies in the vertical range (not extended) and
					// inside the include wedge.
					if (m_includeQuery.ContainsPoint())
					{
						m_candidates[i].queued = true;
						m_enableQueue.Add(m_candidates[i]);
						anyQueued = true;
						queuedCount++;
					}
				}
				checkedCount++;
			}
			if (anyQueued)
			{
				m_playerPosition = PlayerManager.FirstPlayer.Controller.ActiveRoot.position;
				// Sorts the whole queue, including leftovers from earlier frames, so the cap in
				// EnableQueued always takes the nearest entries.
				m_enableQueue.Sort(delegate(PrefabMetaData first, PrefabMetaData second)
				{
					Vector3 firstOffset = first.position - m_playerPosition;
					float sqrMagnitude = firstOffset.sqrMagnitude;
					return sqrMagnitude.CompareTo((second.position - m_playerPosition).sqrMagnitude);
				});
			}
			DebugGraph.MultiLog("prefabPooling", UnityEngine.Color.cyan, checkedCount, "Check for Activation");
			DebugGraph.MultiLog("prefabPooling", UnityEngine.Color.yellow, queuedCount, "Enqueued for Activation");
		}
		// Flips even after a forced call, so the phase after a hard reset depends on where it
		// stood before.
		m_gatherPhase = !m_gatherPhase;
	}

	private void EnableQueued()
	{
		// A hard reset enables the whole queue. Otherwise at most m_maxEnablePerFrame are enabled;
		// for example, with 40 queued and a cap of 25, 25 are enabled and 15 stay at the front for
		// the next frame.
		int enableCount = (m_hardReset ? m_enableQueue.Count : Mathf.Min(m_enableQueue.Count, m_maxEnablePerFrame));
		int enabledCount = 0;
		for (; enableCount > enabledCount; enabledCount++)
		{
			EnablePrefab(m_enableQueue[enabledCount]);
		}
		DebugGraph.MultiLog("prefabPooling", UnityEngine.Color.green, enabledCount, "Enabled Prefabs");
		m_enableQueue.RemoveRange(0, enabledCount);
	}

	private void OnHardReset()
	{
		m_hardReset = true;
	}

	private void EnablePrefab(PrefabMetaData prefabMetaData)
	{
		// The callback clears the entry's active flag. When the pool invokes it, the entry becomes
		// eligible to be queued again.
		GameObject pooled = m_pools[prefabMetaData.prefabID].Get(delegate
		{
			prefabMetaData.active = false;
		});
		pooled.transform.position = prefabMetaData.position;
		pooled.transform.rotation = prefabMetaData.rotation;
		pooled.transform.localScale = prefabMetaData.scale;
		prefabMetaData.active = true;
		prefabMetaData.queued = false;
	}

	/// <summary>
	/// Used as the predicate for ReturnUnkept. It reads the object's current position and checks
	/// the extended vertical range and the enlarged exclusion wedge.
	/// </summary>
	private bool ShouldStayActive(GameObject pooledObject)
	{
		Vector3 position = pooledObject.transform.position;
		if (IsInVerticalRange(position.y, true))
		{
			m_excludeQuery.SetPoint(Vector2D.Convert(position));
			return m_excludeQuery.ContainsPoint();
		}
		return false;
	}

	private bool IsInVerticalRange(float height, bool extended)
	{
		if (extended)
		{
			return m_extendedVerticalRange.Contains(height);
		}
		return m_verticalRange.Contains(height);
	}

	private Vector3 ComputeShadowOffset()
	{
		// Offsets the include area toward the sun by the reach of the tallest shadow caster.
		// minSunHeight is 8 / 50 = 0.16. With the sun straight overhead (y = 1) the reach is 8.
		// With a low sun (y = 0.1), or a sun below the horizon, y is clamped to 0.16 and the reach
		// is 8 / 0.16 = 50, which caps the offset at the include distance.
		float minSunHeight = m_maxShadowcasterHight / m_maxShadowcasterIncludeDistance;
		Vector3 shadowOffset = -m_sun.forward;
		float shadowReach = m_maxShadowcasterHight / Mathf.Max(minSunHeight, shadowOffset.y);
		shadowOffset *= shadowReach;
		return shadowOffset;
	}
}
