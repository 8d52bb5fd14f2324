using System.Collections.Generic;
using Pelnevia.Downhill.Input;
using Pelnevia.Downhill.Input.Devices;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's input handler (Input/InputAdaptive) as InputManager creates it, over the Rewired
/// input manager asset and the device stand-in.
/// </summary>
public class InputTests
{
	private static int Count(List<string> fired, string name) => fired.FindAll(e => e == name).Count;

	[Fact]
	public void KeysDriveTheMenusAndTheRiderAndAPadTakesOver()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Boot();
			PlayerInputBehaviour handler = InputManager.FirstHandler;
			Assert.IsType<AdaptiveSwitchInputMethod>(handler);
			List<string> fired = new List<string>();
			EventBus.AddListener(InputAction2.Down, () => fired.Add("Down"));
			EventBus.AddListener(InputAction2.Confirm, () => fired.Add("Confirm"));

			// Menu mode: menu keys become menu actions, the gameplay map is off.
			h.Press(KeyCode.DownArrow);
			h.Press(KeyCode.Return);
			Assert.Equal(new[] { "Down", "Confirm" }, fired);
			DeviceState.Hold(KeyCode.D, true);
			h.Frames(2);
			handler.ReadInput(out float steer, out float throttle);
			Assert.Equal(0f, steer);

			// Play mode from the race start: steering and throttle keys.
			EventBus.Trigger(GameEvent.RaceStarted);
			DeviceState.Hold(KeyCode.W, true);
			h.Frames(30);
			handler.ReadInput(out steer, out throttle);
			Assert.Equal((1f, 1f), (steer, throttle));
			Assert.Equal(InputDevice.Keyboard, handler.Device);
			h.Press(KeyCode.DownArrow);
			Assert.Equal(1, Count(fired, "Down"));
			DeviceState.Hold(KeyCode.D, false);
			DeviceState.Hold(KeyCode.W, false);
			h.Frames(10);

			// A pad's trigger takes over; the keyboard takes back on its next key.
			int pad = DeviceState.ConnectJoystick("Pad");
			DeviceState.SetJoystickAxis(pad, 5, 1f);
			h.Frames(2);
			Assert.Equal(InputDevice.Gamepad, handler.Device);
			handler.ReadInput(out steer, out throttle);
			Assert.Equal(1f, throttle);
			DeviceState.SetJoystickAxis(pad, 5, 0f);
			DeviceState.Hold(KeyCode.S, true);
			h.Frames(2);
			Assert.Equal(InputDevice.Keyboard, handler.Device);
			DeviceState.Hold(KeyCode.S, false);

			// Deinitialized, the handler takes no more input.
			handler.Deinitialize();
			DeviceState.SetJoystickAxis(pad, 5, 1f);
			h.Frames(2);
			Assert.Equal(InputDevice.Keyboard, handler.Device);
			DeviceState.DisconnectJoystick(pad);
		}
	}

	// The settings screen's back prompt ("{0} Back" on the cancel action) shows the glyph of the
	// controller used last: the key's label, the pad's button sprite from the icon provider. The
	// mouse makes the device the mouse, and the selected category takes the mouse's colours.
	[Fact]
	public void PromptGlyphSwitchesBetweenKeyboardAndPadAndTheMenusSeeTheMouse()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Boot();
			h.Click("SettingsButton", 120);
			TMPro.TextMeshProUGUI prompt = GameHarness.FindActive("BackButton").GetComponent<TMPro.TextMeshProUGUI>();
			Assert.Equal("<color=#e9ac50>[Escape]</color> Back", prompt.text);

			int pad = DeviceState.ConnectJoystick("Pad", new System.Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115"));
			DeviceState.SetJoystickAxis(pad, 1, -1f);
			h.Frames(2);
			DeviceState.SetJoystickAxis(pad, 1, 0f);
			h.Frames(2);
			Assert.Equal("<sprite=7> Back", prompt.text);

			h.Press(KeyCode.UpArrow);
			Assert.Equal("<color=#e9ac50>[Escape]</color> Back", prompt.text);
			DeviceState.DisconnectJoystick(pad);

			DeviceState.mousePosition = new Vector3(200f, 300f, 0f);
			h.Frames(2);
			Assert.Equal(InputDevice.Mouse, InputManager.FirstHandler.Device);
			Assert.Equal(ColorPalette.AccentGreen, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<UnityEngine.UI.Button>().colors.normalColor);
			h.AssertNoErrors();
		}
	}

	/// <summary>The screen position of a point in the world, as the play camera shows it.</summary>
	private static Vector3 OnScreen(Vector3 world)
	{
		Camera camera = ScreenManager2.PlayCamera.TargetCamera;
		Vector3 viewport = camera.WorldToViewportPoint(world);
		return new Vector3(viewport.x * camera.pixelRect.width, viewport.y * camera.pixelRect.height, 0f);
	}

	[Fact]
	public void TheMouseSteersTowardThePointerAndAKeyTakesOverAtOnce()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			PlayerInputBehaviour handler = InputManager.FirstHandler;
			Transform bike = PlayerManager.FirstPlayer.Controller.ActiveRoot;
			// Distance-based (the default): a button held, the pointer ahead and to the rider's right.
			DeviceState.mousePosition = OnScreen(bike.position + bike.forward * 3f + bike.right * 3f);
			DeviceState.Hold(KeyCode.Mouse0, true);
			run.Game.Frames(2);
			handler.ReadInput(out float steer, out float throttle);
			Assert.Equal(InputDevice.Mouse, handler.Device);
			Assert.True(steer > 0.3f, "steer " + steer);
			run.Game.Frames(60);
			DeviceState.Hold(KeyCode.Mouse0, false);
			Assert.InRange(bike.eulerAngles.y, 5f, 90f);
			// The back button's boost ends with its release.
			DeviceState.Hold(DeviceState.MouseKey(1), true);
			run.Game.Frames(2);
			Assert.True(handler.HasActiveInput);
			DeviceState.Hold(DeviceState.MouseKey(1), false);
			run.Game.Frames(2);
			Assert.False(handler.HasActiveInput);

			// Button-based: the resting pointer off the heading steers, yet a held key wins.
			SettingsManager.Settings.Data.Input.AdaptiveMouse = MouseConfigurations.ButtonBased;
			DeviceState.Hold(KeyCode.A, true);
			run.Game.Frames(2);
			handler.ReadInput(out steer, out throttle);
			DeviceState.Hold(KeyCode.A, false);
			Assert.Equal(InputDevice.Keyboard, handler.Device);
			Assert.True(steer < 0f, "steer " + steer);
			run.Game.AssertNoErrors();
		}
	}

	[Fact]
	public void APadPluggedInMidRideFollowsTheSchemeAndSteersAsTheCameraSeesIt()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			PlayerInputBehaviour handler = InputManager.FirstHandler;
			SettingsManager.Settings.Data.Input.AdaptiveGamepad = GamepadConfigurations.RelativeInverted;
			run.Game.Frames(2);
			int pad = DeviceState.ConnectJoystick("Pad");

			float Steer(float x, float y)
			{
				DeviceState.SetJoystickAxis(pad, 0, x);
				DeviceState.SetJoystickAxis(pad, 1, y);
				run.Game.Frames(2);
				handler.ReadInput(out float steer, out float throttle);
				return steer;
			}

			// Relative inverted, with the trigger: the stick to the right turns the rider left.
			DeviceState.SetJoystickAxis(pad, 5, 1f);
			Assert.Equal(-1f, Steer(1f, 0f), 2);
			Assert.Equal(InputDevice.Gamepad, handler.Device);
			run.Game.Frames(30);
			DeviceState.SetJoystickAxis(pad, 5, 0f);

			// Absolute: the stick pointed where the rider heads as the camera's heading sees it (its
			// pitch left out) keeps him on his way.
			SettingsManager.Settings.Data.Input.AdaptiveGamepad = GamepadConfigurations.Absolute;
			Transform bike = PlayerManager.FirstPlayer.Controller.ActiveRoot;
			Vector3 heading = Quaternion.Euler(0f, -ScreenManager2.PlayCamera.TargetCamera.transform.eulerAngles.y, 0f) * bike.forward;
			Assert.InRange(bike.eulerAngles.y, 270f, 355f);
			Assert.Equal(0f, Steer(heading.x, heading.z), 2);
			// So does a level camera (its rig stopped) turned to the rider's right.
			Transform cam = ScreenManager2.CameraRig.transform;
			ScreenManager2.CameraRig.enabled = false;
			cam.rotation = Quaternion.Euler(0f, bike.eulerAngles.y + 30f, 0f);
			heading = Quaternion.Euler(0f, -cam.eulerAngles.y, 0f) * bike.forward;
			Assert.Equal(0f, Steer(heading.x, heading.z), 2);
			DeviceState.DisconnectJoystick(pad);
			run.Game.AssertNoErrors();
		}
	}

	// The on-screen joystick of touch steering: while its object is off, a resized screen leaves it
	// alone; back on, it follows again.
	[Fact]
	public void AnInactiveTouchJoystickLeavesTheScreenResizesAlone()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Boot();
			var stick = new GameObject("TouchJoystick", typeof(TouchJoystick));
			foreach (string field in new[] { "m_touchImage", "m_touchDirectionImage" })
			{
				typeof(TouchJoystick).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(stick.GetComponent<TouchJoystick>(), new GameObject(field).AddComponent<UnityEngine.UI.Image>());
			}
			h.Frames(2);
			stick.SetActive(false);
			EventBus.Trigger(GameEvent.ScreenResized);
			stick.SetActive(true);
			EventBus.Trigger(GameEvent.ScreenResized);
			h.Frames(2);
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void MenuActionsMapBothWaysAndTheScreensDirectionsAreAmongThem()
	{
		using (GameHarness h = new GameHarness())
		{
			foreach (int id in new[] { 4, 5, 10, 11, 12, 13, 17, 18, 19, 20, 21, 22 })
			{
				Assert.Equal(id, InputActionMap.ToActionId(InputActionMap.ToEventType(id)));
			}
			Assert.Equal(InputAction2.Left, InputActionMap.ToEventType(12));
			Assert.Equal(InputAction2.Up, InputActionMap.ToEventType(13));
			Assert.Equal(0, (int)InputActionMap.ToEventType(3));
			Assert.Equal(-1, InputActionMap.ToActionId(InputAction2.DataCoreLoginState_LoggedInChanged));
			Assert.Equal(InputAction2.MenuRight, InputActionMap.ToEventType(11));
			Assert.Equal(InputAction2.NavDown, InputActionMap.ToEventType(10));
		}
	}

	// The pause screen's controls panel warns of the devices the player lacks; Right flips the pad
	// mode, which is saved and steers the next ride.
	[Fact]
	public void PauseScreensControlsPanelWarnsOfAMissingPadAndItsPadModeSteersTheRide()
	{
		using (var run = new RouteRunTests.Run().Start())
		{
			GameHarness h = run.Game;
			GameFlowManager2.OpenMenu();
			h.Frames(30);
			Assert.NotNull(GameHarness.FindActive("NoControllerInfoDisplay"));
			Assert.Null(GameHarness.FindActive("NoKeyboardInfoDisplay"));
			Assert.NotNull(GameHarness.FindActive("AbsoluteGamepadExplanation"));

			int pad = DeviceState.ConnectJoystick("Pad");
			h.Press(KeyCode.RightArrow);
			Assert.Null(GameHarness.FindActive("NoControllerInfoDisplay"));
			Assert.NotNull(GameHarness.FindActive("RelativeGamepadExplanation"));
			Assert.Equal(GamepadConfigurations.Relative, new UserSettings().Data.Input.AdaptiveGamepad);
			GameHarness.FindActive<ControlsSelectionPanel>().OnNextKeyboardMouseControls();
			Assert.Equal(MouseConfigurations.WithKeyboard, new UserSettings().Data.Input.AdaptiveMouse);

			// The hidden panel takes no keys; in the next ride the stick's sideways part alone steers.
			h.Click("QuitToMenuButton");
			h.Press(KeyCode.RightArrow);
			Assert.Equal(GamepadConfigurations.Relative, SettingsManager.Settings.Data.Input.AdaptiveGamepad);
			GameFlowManager2.OpenOptions();
			Assert.True(h.RunUntil(() => GameFlowManager.IsReady && run.SceneLoaded, 300), "no second ride");
			DeviceState.SetJoystickAxis(pad, 0, 0.6f);
			DeviceState.SetJoystickAxis(pad, 1, 0.8f);
			h.Frames(2);
			InputManager.FirstHandler.ReadInput(out float steer, out float throttle);
			Assert.Equal(0.6f, steer, 2);
			DeviceState.DisconnectJoystick(pad);
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void DebugKeysToggleTheHudItemsUnlessTheNamePopupIsOpen()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Boot();
			// The shortcut keys of a build whose config enables them.
			Pelnevia.Downhill.Config.GameConfig.ActiveConfig.uiConfigShortkeysEnabled = true;
			List<string> fired = new List<string>();
			EventBus.AddListener(ArrowEventKind.ToggleArrow, () => fired.Add("T"));
			EventBus.AddListener(ArrowEventKind.ToggleStaminaBar, () => fired.Add("U"));
			EventBus.AddListener(ArrowEventKind.ToggleOverlay, () => fired.Add("Z"));
			EventBus.AddListener(ArrowEventKind.ToggleLiveTime, () => fired.Add("O"));
			foreach (KeyCode key in new[] { KeyCode.T, KeyCode.U, KeyCode.Z, KeyCode.O })
			{
				h.Press(key);
			}
			Assert.Equal(new[] { "T", "U", "Z", "O" }, fired);

			EventBus.Trigger(GameEvent.HighscoreListManagerState_OpenNameEntryPopup);
			h.Press(KeyCode.T);
			Assert.Equal(1, Count(fired, "T"));
			EventBus.Trigger(GameEvent.HighscoreListManagerState_CloseNameEntryPopup);
			h.Press(KeyCode.T);
			Assert.Equal(2, Count(fired, "T"));
		}
	}
}
