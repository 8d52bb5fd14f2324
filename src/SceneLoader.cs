/*
 * Loads a route scene additively and finds the terrain controller, the prefab pool manager and the
 * player triggers among its root objects. It shows only the route whose ID matches, opens a large
 * terrain area and initializes the pool manager. It then applies the route's lighting and hands
 * the route to the caller. Unloading waits for the end of the frame, unloads the scene and forgets
 * the triggers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Pelnevia.Downhill.TerrainSystem.Runtime;
using Pelnevia.Downhill.TerrainSystem.Runtime.Foliage;
using Pelnevia.Reporting;
using Pelnevia.Framework;
using UnityEngine.Rendering;
using Pelnevia.Utils.GUI;
using Debug = UnityEngine.Debug;

public class SceneLoader : MonoBehaviour
{
	private Scene m_loadedScene;
	private SceneTerrainInstance m_terrainInstance;
	private PrefabPoolManager m_prefabPoolManager;

	private List<PlayerTriggerBase> m_playerTriggers;

	public void LoadRouteScene(string sceneName, string routeId, bool activateImmediately, Action<TrackRoute> onLoaded, Action onPrefabsReady)
	{
		StartCoroutine(LoadSceneRoutine(sceneName, routeId, activateImmediately, onLoaded, onPrefabsReady));
	}

	public void UnloadScene(Action onUnloaded)
	{
		StartCoroutine(UnloadSceneRoutine(onUnloaded));
	}

	private IEnumerator LoadSceneRoutine(string sceneName, string routeId, bool activateImmediately, Action<TrackRoute> onLoaded, Action onPrefabsReady)
	{
		// Background loading runs at high priority only while the scene loads, then drops back to
		// low.
		Application.backgroundLoadingPriority = ThreadPriority.High;
		AsyncOperation loadOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
		yield return loadOperation;
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		if (m_playerTriggers == null)
		{
			m_playerTriggers = new List<PlayerTriggerBase>();
		}
		m_loadedScene = SceneManager.GetSceneByName(sceneName);
		GameObject[] rootObjects = m_loadedScene.GetRootGameObjects();
		TerrainInstanceController sceneRoot = null;
		m_prefabPoolManager = null;
		// The first root that has each component supplies it. Triggers from every root are
		// appended, and the list is only cleared on unload.
		for (int x = 0; x < rootObjects.Length; x++)
		{
			if (sceneRoot == null)
			{
				sceneRoot = rootObjects[x].GetComponent<TerrainInstanceController>();
			}
			if (m_prefabPoolManager == null)
			{
				m_prefabPoolManager = rootObjects[x].GetComponent<PrefabPoolManager>();
			}
			m_playerTriggers.AddRange(rootObjects[x].GetComponentsInChildren<PlayerTriggerBase>());
		}
		yield return null;
		// The loaded scene must have a TerrainInstanceController on one of its root objects.
		m_terrainInstance = sceneRoot.m_sceneTerrainInstance;
		TrackRoute[] routeScenes = FindObjectsOfType<TrackRoute>();
		// If several routes match, the last one is used. If none match, index 0 is still used for
		// lighting and the callback, although that route was hidden.
		int selectedIndex = 0;
		for (int g = 0; g < routeScenes.Length; g++)
		{
			bool isSelected = routeScenes[g].RouteInfo.FullTrackRouteID == routeId;
			if (isSelected)
			{
				selectedIndex = g;
				routeScenes[g].Show();
			}
			else
			{
				routeScenes[g].Hide();
			}
		}
		// Opens a square from -10000 to 10000 on both axes.
		UpdateTerrainArea(new Rect(-10000f, -10000f, 20000f, 20000f));
		yield return null;
		// The pool manager starts pooling only when the route-loaded event fires, so readiness is
		// reported later through onPrefabsReady.
		m_prefabPoolManager.Initialize(onPrefabsReady);
		yield return null;
		Shader.WarmupAllShaders();
		routeScenes[selectedIndex].ApplyLightSettings(activateImmediately);
		onLoaded(routeScenes[selectedIndex]);
	}

	private IEnumerator UnloadSceneRoutine(Action onUnloaded)
	{
		yield return new WaitForEndOfFrame();
		AsyncOperation unloadOperation = SceneManager.UnloadSceneAsync(m_loadedScene);
		yield return unloadOperation;
		m_playerTriggers.Clear();
		onUnloaded();
	}

	public void UpdateTerrainArea(Rect area)
	{
		m_terrainInstance.ShowArea(area, true);
	}

	public void ResetComponents()
	{
		if (m_playerTriggers != null)
		{
			for (int i = 0; i < m_playerTriggers.Count; i++)
			{
				// Triggers destroyed since loading compare equal to null and are skipped.
				if (m_playerTriggers[i] != null)
				{
					m_playerTriggers[i].Reset();
				}
			}
		}
	}
}
