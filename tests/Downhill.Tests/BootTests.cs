/*
 * Boots the game once and checks the first scene object: it must carry each listed manager
 * component, and no error may be logged. The main menu must be open directly under
 * OverlayManager.Root.
 */
using Pelnevia.Downhill.UI.Screens;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void Boot_AddsAllManagers_LogsNoError_AndOpensTheMainMenuUnderTheUiRoot()
	{
		// The harness sits in a using block, so it is disposed even when an assert fails.
		using (var h = new GameHarness().Boot())
		{
			h.AssertNoErrors();
			Assert.NotNull(h.Scene0.GetComponent<GameFlowManager2>());
			Assert.NotNull(h.Scene0.GetComponent<OverlayManager>());
			Assert.NotNull(h.Scene0.GetComponent<ScreenManager>());
			Assert.NotNull(h.Scene0.GetComponent<InputManager>());
			Assert.NotNull(h.Scene0.GetComponent<MountainManager>());
			Assert.NotNull(h.Scene0.GetComponent<PlayerManager>());
			Assert.NotNull(h.Scene0.GetComponent<LocalizationManager>());
			Assert.NotNull(h.Scene0.GetComponent<ScreenManager2>());
			Assert.NotNull(h.Scene0.GetComponent<GameFlowManager>());
			Assert.NotNull(h.Scene0.GetComponent<SceneController>());
			Assert.NotNull(h.Scene0.GetComponent<GraphicsManager>());
			Assert.NotNull(h.Scene0.GetComponent<AudioManager>());
			Assert.NotNull(h.Scene0.GetComponent<SocialService>());
			Assert.NotNull(h.Scene0.GetComponent<TrackRouteService>());
			Assert.NotNull(h.Scene0.GetComponent<CheatController>());
			Assert.NotNull(h.Scene0.GetComponent<AnalyticsManager>());

			MainMenuScreen menu = GameHarness.FindActive<MainMenuScreen>();
			Assert.NotNull(menu);
			// Assert.Same compares references, so the menu must be a direct child of the root
			// itself and not sit deeper in the hierarchy.
			Assert.Same(OverlayManager.Root, menu.transform.parent);
		}
	}
}
