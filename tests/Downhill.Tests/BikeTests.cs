using UnityEngine;
using Xunit;

/// <summary>
/// The rider's bike in a route run: its merged model, the steering arrow of the T key, and the
/// stamina rule.
/// </summary>
public class BikeTests
{
	[Fact]
	public void TheTKeyShowsTheSteeringArrowOnTheRiderWhileItRides()
	{
		using (var run = new RouteRunTests.Run())
		{
			// The rider's art: a triangle on the model's root bone whose authored normals lean off
			// its face, which the bike's merged model keeps.
			Mesh riderMesh = Resources.Load<Mesh>("Meshes/Rider");
			riderMesh.vertices = new[] { Vector3.zero, Vector3.forward, Vector3.right };
			riderMesh.triangles = new[] { 0, 1, 2 };
			riderMesh.normals = new[] { Vector3.up, new Vector3(0.6f, 0.8f, 0f), new Vector3(0f, 0.8f, 0.6f) };
			riderMesh.boneWeights = new BoneWeight[] { new BoneWeight { weight0 = 1f }, new BoneWeight { weight0 = 1f }, new BoneWeight { weight0 = 1f } };
			riderMesh.bindposes = new[] { Matrix4x4.identity };
			Transform model = Resources.Load<GameObject>("Prefabs/Bike").transform.Find("Model");
			model.Find("Rider").GetComponent<SkinnedMeshRenderer>().bones = new[] { model.Find("Root") };
			run.Start();
			Mesh merged = PlayerManager.FirstPlayer.Controller.ActiveRoot.Find("Model/mergedMesh").GetComponent<SkinnedMeshRenderer>().sharedMesh;
			Assert.Equal(riderMesh.normals, merged.normals);

			// The shortcut keys of a build whose config enables them.
			Pelnevia.Downhill.Config.GameConfig.ActiveConfig.uiConfigShortkeysEnabled = true;
			SteeringArrow arrow = Object.FindObjectOfType<SteeringArrow>();
			Renderer arrowRenderer = arrow.GetComponent<Renderer>();
			Transform bike = PlayerManager.FirstPlayer.Controller.ActiveRoot;
			DeviceState.Hold(KeyCode.W, true);
			run.Game.Frames(30);
			Assert.False(arrowRenderer.enabled);

			run.Game.Press(KeyCode.T, 30);
			Assert.True(arrowRenderer.enabled);
			Assert.Equal(bike.position, arrow.transform.position);
			Assert.Equal(bike.eulerAngles.y, arrow.transform.eulerAngles.y, 3);
			run.Game.Press(KeyCode.T, 30);
			Assert.False(arrowRenderer.enabled);
			DeviceState.Hold(KeyCode.W, false);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void StaminaRunsOutUnderBoostAndRecoversAtRest()
	{
		using (GameHarness h = new GameHarness())
		{
			StaminaController stamina = new GameObject("Rider").AddComponent<StaminaController>();
			stamina.Reset();
			stamina.StartBoost();
			Assert.True(stamina.IsBoosting);
			stamina.UpdateStamina(1f);
			Assert.Equal(0.95f, stamina.StaminaFraction, 3);

			for (int i = 0; i < 20; i++)
			{
				stamina.StartBoost();
				stamina.UpdateStamina(1f);
			}
			Assert.False(stamina.CanBoost);
			Assert.False(stamina.CanPedal);

			stamina.UpdateStamina(0f);
			float empty = stamina.StaminaFraction;
			stamina.UpdateStamina(1f);
			Assert.Equal(empty + 0.08f, stamina.StaminaFraction, 3);
		}
	}
}
