using System.Collections.Generic;
using System.Reflection;
using Pelnevia.Downhill.Environment.Weather;
using Pelnevia.Downhill.TerrainSystem.Data;
using Pelnevia.Downhill.TrackElements.SceneManagement;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Wind, sun light and cloud shadows as a route scene holds them; the terrain instance of a scene
/// with its chunks, its editing tools, and the ground sampler on the bike; the props of its pool.
/// </summary>
public class EnvironmentTests
{
	private static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	[Fact]
	public void WindAreasDriveTheWindGlobalAndTheParticleForce()
	{
		using var h = new GameHarness();
		// A scene's wind area may be enabled before the scene's GlobalWind has woken.
		var scene = new GameObject("Weather");
		scene.SetActive(false);
		scene.AddComponent<WindArea>().Parameters = new WindParameter { windStrength = 2f, windDirection = 90f };
		scene.AddComponent<GlobalWind>();
		scene.SetActive(true);
		WindArea north = new GameObject("WindArea").AddComponent<WindArea>();
		north.Parameters = new WindParameter { windStrength = 4f, windDirection = 0f };
		ParticleSystem particles = new GameObject("Dust").AddComponent<ParticleSystem>();
		WindForce force = particles.gameObject.AddComponent<WindForce>();
		h.Frames(1);

		// The last enabled area sets the wind: 4 toward +z (y of _Wind), and the particles are
		// pushed along +z by 0.9..1.1 of it times the scale of 10.
		Vector4 wind = Shader.GetGlobalVector("_Wind");
		Assert.Equal(0f, wind.x, 4);
		Assert.Equal(4f, wind.y, 4);
		force.UpdateWind();
		Assert.Equal(36f, particles.forceOverLifetime.z.constantMin, 3);
		Assert.Equal(44f, particles.forceOverLifetime.z.constantMax, 3);
		Assert.Equal(0f, particles.forceOverLifetime.x.constantMax, 3);

		north.enabled = false;
		h.Frames(1);
		wind = Shader.GetGlobalVector("_Wind");
		Assert.Equal(2f, wind.x, 4);
		Assert.Equal(0f, wind.y, 4);
		h.AssertNoErrors();
	}

	private static SunParameter AddSunVolume(float priority, float intensity, Color color, float shadowStrength)
	{
		var volumeObject = new GameObject("SunVolume" + priority);
		PostProcessVolume volume = volumeObject.AddComponent<PostProcessVolume>();
		volume.priority = priority;
		volume.sharedProfile = ScriptableObject.CreateInstance<PostProcessProfile>();
		volumeObject.AddComponent<BoxCollider>().size = new Vector3(50f, 50f, 50f);
		SunParameter sun = volumeObject.AddComponent<SunParameter>();
		sun.m_params = new SunParameter.SunParams { m_intensity = intensity, m_color = color, m_shadowStrength = shadowStrength };
		return sun;
	}

	[Fact]
	public void SunLightTakesTheHighestPriorityVolumeAroundTheRidesCamera()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			AddSunVolume(1f, 0.4f, Color.blue, 0.9f);
			AddSunVolume(5f, 1.5f, Color.red, 0.3f);
			AddSunVolume(3f, 0.8f, Color.green, 0.6f);
			// The route scene's sun, with the blender a scene's sun carries.
			Light sun = GameHarness.FindActive("Sun").GetComponent<Light>();
			sun.gameObject.AddComponent<SunLightBlender>();
			run.Game.Frames(3);

			Assert.Equal(1.5f, sun.intensity, 4);
			Assert.Equal(Color.red, sun.color);
			Assert.Equal(0.3f, sun.shadowStrength, 4);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void CloudShadowsScrollOnEveryProjector()
	{
		using var h = new GameHarness();
		new GameObject("Sun").AddComponent<Light>().type = LightType.Directional;
		var projectors = new List<Transform>();
		for (int i = 0; i < 2; i++)
		{
			var projectorObject = new GameObject("Clouds" + i);
			projectorObject.SetActive(false);
			CloudShadowProjector projector = projectorObject.AddComponent<CloudShadowProjector>();
			Set(projector, "m_cloudSpeed", new Vector2(1f, 0f));
			Set(projector, "m_cloudTexture", new Texture2D(64, 64));
			Set(projector, "m_cloudScale", 100f);
			projectorObject.SetActive(true);
			projectors.Add(projectorObject.transform);
		}
		h.Frames(60);

		Assert.InRange(projectors[0].position.x, 0.9f, 1.1f);
		Assert.InRange(projectors[1].position.x, 0.9f, 1.1f);
		Assert.NotNull(Object.FindObjectOfType<Light>().cookie);

		// Turned off for half a second and on again, they scroll on from where they stopped.
		projectors.ForEach(p => p.GetComponent<CloudShadowProjector>().enabled = false);
		h.Frames(30);
		projectors.ForEach(p => p.GetComponent<CloudShadowProjector>().enabled = true);
		h.Frames(30);
		Assert.InRange(projectors[0].position.x, 1.4f, 1.6f);
		Assert.InRange(projectors[1].position.x, 1.4f, 1.6f);
		h.AssertNoErrors();
	}

	[Fact]
	public void TheRidersRipplesAndWheelDustFollowTheRideAndTheDustPausesWithTheMenu()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			FlyingCritter critter = new GameObject("Critter").AddComponent<FlyingCritter>();
			Set(critter, "m_maxRange", 5f);
			Set(critter, "m_maxWaitTime", 0.5f);
			// A critter of a group placed off the route, at x 1000, hovering at its place: no ground
			// lies under it there, so it is not lifted to the route's ground under its local place.
			var group = new GameObject("Critters");
			group.transform.position = new Vector3(1000f, 0f, 0f);
			FlyingCritter hovering = new GameObject("Hovering").AddComponent<FlyingCritter>();
			hovering.transform.SetParent(group.transform, false);
			hovering.transform.localPosition = new Vector3(0f, -4f, 0f);
			Set(hovering, "m_collisionLayerMask", (LayerMask)(1 << LayerNames.GroundLayer));
			Transform bike = PlayerManager.FirstPlayer.Controller.ActiveRoot;
			DeviceState.Hold(KeyCode.W, true);
			DeviceState.Hold(KeyCode.D, true);
			run.Game.Frames(120);

			// Three ripples of the rider's path: the newest at the bike, older ones behind, fading.
			Assert.Equal(3, Shader.GetGlobalInt("_ColliderCount"));
			Vector4[] trail = Shader.GetGlobalVectorArray("_ColliderPosition");
			Assert.True(Vector3.Distance(trail[0], bike.position) < 0.5f);
			Assert.True(trail[0].z > trail[1].z && trail[1].z > trail[2].z);
			Assert.True(trail[0].w > trail[1].w && trail[1].w > trail[2].w && trail[2].w > 0f);
			Assert.InRange(critter.transform.localPosition.magnitude, 0.01f, 10f);
			Assert.Equal(new Vector3(1000f, -4f, 0f), hovering.transform.position);

			// Turning, the wheels slide: each wheel's dust is emitted over distance in the colour of
			// the route's ground (grey), at the wheel.
			GroundParticleEmitter[] dust = bike.GetComponentsInChildren<GroundParticleEmitter>();
			Assert.Equal(2, dust.Length);
			foreach (GroundParticleEmitter emitter in dust)
			{
				ParticleSystem particles = emitter.GetComponent<ParticleSystem>();
				Assert.True(particles.emission.rateOverDistance.constant > 0f);
			}

			// The menu opened during the ride pauses the dust.
			DeviceState.Hold(KeyCode.W, false);
			DeviceState.Hold(KeyCode.D, false);
			GameFlowManager2.OpenMenu();
			run.Game.Frames(30);
			Assert.All(dust, emitter => Assert.True(emitter.GetComponent<ParticleSystem>().isPaused));
			run.Game.AssertNoErrors();
		}
	}

	private static ChunkData Chunk(TerrainInstanceController terrain, int index)
	{
		return terrain.TerrainData.m_chunks.Find(c => c.index == index);
	}

	/// <summary>Paints ground slot <paramref name="slot"/> inside the circle.</summary>
	private static ChunkModifier PaintCircle(Vector2 center, float radius, int slot)
	{
		return (data, x, z) =>
		{
			if ((new Vector2(x, z) - center).magnitude <= radius)
			{
				data.groundWeights = new byte[8];
				data.groundWeights[slot] = 255;
			}
			return data;
		};
	}

	[Fact]
	public void TheRouteTerrainsPaintedGroundReachesTheBikeAndANewChunkBlendsIntoItsNeighbours()
	{
		using var run = new RouteRunTests.Run();
		// The route scene's pool holds a rock ahead of the spawn, and nearer an entry whose prefab
		// is missing from the collection (logged as missing).
		void AddProps(Scene scene, LoadSceneMode mode)
		{
			PrefabPoolManager pool = Object.FindObjectOfType<PrefabPoolManager>();
			if (pool != null)
			{
				var props = (PrefabMetaDataCollection)typeof(PrefabPoolManager).GetField("m_prefabMetaDataCollection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pool);
				var rock = new GameObject("Rock");
				rock.SetActive(false);
				props.m_prefabsID.Add(1);
				props.m_prefabsGO.Add(rock);
				props.m_prefabMetaData.Add(new PrefabMetaData { prefabID = 1, position = new Vector3(0f, -1f, 6f), rotation = Quaternion.identity, scale = Vector3.one });
				props.m_prefabMetaData.Add(new PrefabMetaData { prefabID = 2, position = new Vector3(0f, -1f, 3f), rotation = Quaternion.identity, scale = Vector3.one });
			}
		}
		SceneManager.sceneLoaded += AddProps;
		run.Start();
		SceneManager.sceneLoaded -= AddProps;
		GameHarness h = run.Game;
		Assert.Equal(new Vector3(0f, -1f, 6f), GameHarness.FindActive("Rock(Clone)").transform.position);
		// The route scene's terrain as the scene loader shows it, with chunk 8255 (world x -32..0,
		// z 0..32) under the bike at the spawn (x -0.5, z 0): the bike stands on the trail (ground 0).
		TerrainInstanceController terrain = Object.FindObjectOfType<TerrainInstanceController>();
		terrain.AddChunk(8255);
		h.Frames(1);
		GroundSampler surface = ((VehicleController2)PlayerManager.FirstPlayer.Controller.State).Surface;
		var painter = new TerrainGroundPainter(terrain.TerrainData, terrain.m_sceneTerrainInstance);
		Assert.Equal(0.8f, surface.Grip, 3);
		Assert.Equal(0.2f, surface.Drag, 3);

		// A stroke of mud (ground 1) under the bike: the bike samples it.
		painter.PaintGround(new Rect(-3f, 0f, 3f, 3f), PaintCircle(new Vector2(-0.5f, 0.5f), 1.5f, 1), true);
		h.Frames(1);
		Assert.Equal(1, painter.GetDominantGround(-0.5f, 0.5f));
		Assert.Equal(0, painter.GetDominantGround(-0.5f, 3f));
		Assert.Equal(0.3f, surface.Grip, 3);
		Assert.Equal(0.6f, surface.Drag, 3);
		// Ridden out of the stroke, it is back on the trail.
		DeviceState.Hold(KeyCode.W, true);
		h.Frames(120);
		DeviceState.Hold(KeyCode.W, false);
		Assert.Equal(0.8f, surface.Grip, 3);
		// A stroke of ground slot 2, which no ground type of the terrain fills: no grip, the sound kept.
		Vector3 bike = PlayerManager.FirstPlayer.Controller.ActiveRoot.position;
		painter.PaintGround(new Rect(bike.x - 2f, bike.z - 2f, 4f, 4f), PaintCircle(new Vector2(bike.x, bike.z), 2f, 2), true);
		h.Frames(1);
		Assert.Equal(0f, surface.Grip, 3);
		Assert.NotNull(surface.CurrentAudioGroup);

		// Chunks 8255 and 8257 lie west and east of 8256 (world x 0..32, z 0..32).
		terrain.AddChunk(8257);
		var heights = new TerrainHeightEditor(terrain.TerrainData, terrain.m_sceneTerrainInstance);
		heights.LoadHeightsFromChunks();
		heights.SetRegionHeights(new Rect(-32f, 0f, 32f, 32f), (value, x, z) => 10f);

		terrain.AddChunk(8256);
		h.Frames(1);

		ChunkData middle = Chunk(terrain, 8256);
		Assert.Same(Chunk(terrain, 8255), middle.connectionx);
		Assert.Same(Chunk(terrain, 8257), middle.connectionX);
		// Near the west edge the new chunk takes the west neighbour's height, near the east edge
		// the east one's, in between a mix.
		Assert.InRange(middle.GetHeight(0, 16), 9.5f, 10f);
		Assert.InRange(middle.GetHeight(31, 16), 0f, 0.5f);
		Assert.InRange(middle.GetHeight(16, 16), 3f, 7f);
		var built = new List<string>();
		foreach (MeshRenderer chunk in terrain.GetComponentsInChildren<MeshRenderer>())
		{
			built.Add(chunk.name);
		}
		built.Sort();
		Assert.Equal(new[] { "Chunk_8255", "Chunk_8256", "Chunk_8257" }, built);

		// The last chunk of the next-to-last row (16255) blends with the chunk north of it.
		terrain.AddChunk(16383);
		heights.LoadHeightsFromChunks();
		heights.SetRegionHeights(new Rect(2016f, 2016f, 32f, 32f), (value, x, z) => 5f);
		terrain.AddChunk(16255);
		Assert.Same(Chunk(terrain, 16383), Chunk(terrain, 16255).connectionZ);
		Assert.Equal(5f, Chunk(terrain, 16255).GetHeight(0, 31), 3);

		// The far corner tile of chunk 8256, which a point near the edge rounds up past.
		painter.PaintGround(new Rect(31.7f, 31.7f, 0.3f, 0.3f), PaintCircle(new Vector2(32f, 32f), 0.2f, 1), true);
		Assert.Equal(1, painter.GetDominantGround(31.97f, 31.97f));
		h.AssertNoErrors();
	}
}
