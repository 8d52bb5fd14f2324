using UnityEngine;
using Xunit;

/// <summary>
/// The rider's bike in a route run: the steering arrow of the T key, and the stamina rule.
/// </summary>
public class BikeTests
{
	[Fact]
	public void TheTKeyShowsTheSteeringArrowOnTheRiderWhileItRides()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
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
			stamina.Stop();
			Assert.True(stamina.IsGrounded);
			stamina.SetThrottle(1f);
			Assert.Equal(0.95f, stamina.StaminaFraction, 3);

			for (int i = 0; i < 20; i++)
			{
				stamina.Stop();
				stamina.SetThrottle(1f);
			}
			Assert.False(stamina.CanBoost);
			Assert.False(stamina.IsBraking);

			stamina.SetThrottle(0f);
			float empty = stamina.StaminaFraction;
			stamina.SetThrottle(1f);
			Assert.Equal(empty + 0.08f, stamina.StaminaFraction, 3);
		}
	}
}
