/*
 * Drives a controls-options panel where the player switches the gamepad steering mode and the
 * mouse/keyboard mode for the first player. Initialize reads the shared input settings and looks
 * up that player's input handler. Show and Hide add and remove the left/right menu listeners that
 * step the gamepad mode. Each handler writes the new choice straight into the settings object and
 * then calls UpdateDisplay. UpdateDisplay rebuilds the labels, explanation objects and
 * missing-device notices from the settings, the active game config and the handler's device flags.
 */
using Pelnevia.CommonInterfaces;
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.Input.Devices;
using System;
using TMPro;
using UnityEngine;

public class ControlsSelectionPanel : MonoBehaviour, IFeaturePanel
{
    /// <summary>
    /// Display-only grouping of MouseConfigurations: WithKeyboard maps to Combined, and every other
    /// value maps to Individual.
    /// </summary>
    private enum MouseKeyboardMode
    {
        Individual,
        Combined
    }


	/// <summary>
	/// Set only when the first player's handler is exactly this type; otherwise it stays null, and
	/// m_configAvailable is false.
	/// </summary>
	private AdaptiveSwitchInputMethod m_inputMethod;

	private bool m_configAvailable;

	/// <summary>
	/// This is the settings instance held by SettingsManager, so the toggle handlers change the
	/// live settings rather than a private copy.
	/// </summary>
	private GameOptions.InputSettings m_inputSettings;

	[SerializeField]
	private TextMeshProUGUI m_gamepadModeSelectionDisplay;

	[SerializeField]
	private TextMeshProUGUI m_mouseKeyboardModeSelectionDisplay;

	[SerializeField]
	private GameObject m_gamepadControlSelectionPanel;

	[SerializeField]
	private GameObject m_keyboardMouseControlSelectionPanel;

	[SerializeField]
	private GameObject m_invertRelativeControlsDisplay;

	[SerializeField]
	private GameObject m_invertKeyboardControlsDisplay;

	[SerializeField]
	private GameObject m_absoluteGamepadExplanation;

	[SerializeField]
	private GameObject m_relativeGamepadExplanation;

	[SerializeField]
	private GameObject m_keyboardOnlyExplanation;

	[SerializeField]
	private GameObject m_mouseOnlyExplanation;

	[SerializeField]
	private GameObject m_mouseAndKeyboardExplanation;

	[SerializeField]
	private GameObject m_noControllerInfoDisplay;

	[SerializeField]
	private GameObject m_noMouseInfoDisplay;

	[SerializeField]
	private GameObject m_noKeyboardInfoDisplay;

	/// <summary>
	/// The settings must be assigned before FindInputMethod runs, because it ends by calling
	/// UpdateDisplay, and that method reads m_inputSettings.
	/// </summary>
	public void Initialize()
	{
		m_inputSettings = SettingsManager.Settings.Data.Input;
		m_configAvailable = GameConfig.ActiveConfig.showGamepadConfig || GameConfig.ActiveConfig.showKeyboardMouseConfig;
		FindInputMethod();
	}

	public float Show()
	{
        // Show adds these listeners and Hide removes the same two delegates, so each Show needs a
        // matching Hide.
        EventBus.AddListener(InputAction2.MenuRight, OnNextGamepadControls);
        EventBus.AddListener(InputAction2.MenuLeft, OnPreviousGamepadControls);
        base.gameObject.SetActive(true);
		UpdateDisplay();
		return 0.5f;
    }

    public float Hide()
	{
        EventBus.RemoveListener(InputAction2.MenuRight, OnNextGamepadControls);
        EventBus.RemoveListener(InputAction2.MenuLeft, OnPreviousGamepadControls);
        base.gameObject.SetActive(false);
		return 0.5f;
	}

	public void OnNextGamepadControls()
	{
		// Gamepad toggle between two states: Absolute becomes Relative, and any other value,
		// including RelativeInverted, becomes Absolute. The previous handler below gives the same
		// result, because there are only two states to step through.
		if (m_inputSettings.AdaptiveGamepad == GamepadConfigurations.Absolute)
		{
			m_inputSettings.AdaptiveGamepad = GamepadConfigurations.Relative;
        }
		else
		{
			m_inputSettings.AdaptiveGamepad = GamepadConfigurations.Absolute;
		}
		UpdateDisplay();
	}

	public void OnPreviousGamepadControls()
	{
		if (m_inputSettings.AdaptiveGamepad == GamepadConfigurations.Absolute)
		{
			m_inputSettings.AdaptiveGamepad = GamepadConfigurations.Relative;
		}
		else
		{
			m_inputSettings.AdaptiveGamepad = GamepadConfigurations.Absolute;
		}
        UpdateDisplay();
	}

	public void OnNextKeyboardMouseControls()
	{
		// Mouse toggle: WithKeyboard becomes DistanceBased, and any other value becomes
		// WithKeyboard. The previous handler below behaves the same way.
		if (m_inputSettings.AdaptiveMouse == MouseConfigurations.WithKeyboard)
		{
			m_inputSettings.AdaptiveMouse = MouseConfigurations.DistanceBased;
		}
		else
		{
			m_inputSettings.AdaptiveMouse = MouseConfigurations.WithKeyboard;
		}
		UpdateDisplay();
	}

	public void OnPreviousKeyboardMouseControls()
	{
		if (m_inputSettings.AdaptiveMouse == MouseConfigurations.WithKeyboard)
		{
			m_inputSettings.AdaptiveMouse = MouseConfigurations.DistanceBased;
		}
		else
		{
			m_inputSettings.AdaptiveMouse = MouseConfigurations.WithKeyboard;
		}
		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		// The missing-device notices are cleared before the early return, so none of them stay
		// visible when configuration is unavailable.
		m_noKeyboardInfoDisplay.SetActive(false);
		m_noMouseInfoDisplay.SetActive(false);
		m_noControllerInfoDisplay.SetActive(false);
		// Returning here also keeps a null m_inputMethod from being dereferenced in the device
		// checks below.
		if (!m_configAvailable)
		{
			return;
		}
		m_gamepadControlSelectionPanel.SetActive(GameConfig.ActiveConfig.showGamepadConfig);
		m_keyboardMouseControlSelectionPanel.SetActive(GameConfig.ActiveConfig.showKeyboardMouseConfig);
		// A notice appears only when its section is enabled by the config and the handler reports
		// that the device is missing. A player with no mouse and no keyboard sees both of those
		// notices.
		if (GameConfig.ActiveConfig.showGamepadConfig && !m_inputMethod.HasGamepad)
		{
			m_noControllerInfoDisplay.SetActive(true);
		}
		if (GameConfig.ActiveConfig.showKeyboardMouseConfig && !m_inputMethod.HasMouse)
		{
			m_noMouseInfoDisplay.SetActive(true);
		}
		if (GameConfig.ActiveConfig.showKeyboardMouseConfig && !m_inputMethod.HasKeyboard)
		{
			m_noKeyboardInfoDisplay.SetActive(true);
		}
		GamepadConfigurations gamepadMode = m_inputSettings.AdaptiveGamepad;
		MouseKeyboardMode mouseKeyboardMode = ((m_inputSettings.AdaptiveMouse == MouseConfigurations.WithKeyboard) ? MouseKeyboardMode.Combined : MouseKeyboardMode.Individual);
		// Every explanation and invert object is turned off first, so only the ones picked below
		// end up visible. Nothing in this method turns either invert object back on.
		m_absoluteGamepadExplanation.SetActive(false);
		m_relativeGamepadExplanation.SetActive(false);
		m_keyboardOnlyExplanation.SetActive(false);
		m_mouseOnlyExplanation.SetActive(false);
		m_mouseAndKeyboardExplanation.SetActive(false);
		m_invertKeyboardControlsDisplay.SetActive(false);
		m_invertRelativeControlsDisplay.SetActive(false);
		// If the gamepad mode is none of Absolute, Relative or RelativeInverted, the label keeps
		// its old text and no gamepad explanation is shown.
		if (gamepadMode == GamepadConfigurations.Absolute)
		{
			m_gamepadModeSelectionDisplay.text = LocalizationManager.Localize("PAUSEMENU_SCREENBASEDCONTROLS");
			m_absoluteGamepadExplanation.SetActive(true);
        }
		else if (gamepadMode == GamepadConfigurations.Relative || gamepadMode == GamepadConfigurations.RelativeInverted)
		{
			m_gamepadModeSelectionDisplay.text = LocalizationManager.Localize("PAUSEMENU_LEFTRIGHTCONTROLS");
			m_relativeGamepadExplanation.SetActive(true);
		}
		// Individual mode shows the mouse-only and keyboard-only explanations together.
		if (mouseKeyboardMode == MouseKeyboardMode.Individual)
		{
			m_mouseKeyboardModeSelectionDisplay.text = LocalizationManager.Localize("PAUSEMENU_MOUSEORKEYBOARD");
			m_mouseOnlyExplanation.SetActive(true);
			m_keyboardOnlyExplanation.SetActive(true);
		}
		if (mouseKeyboardMode == MouseKeyboardMode.Combined)
		{
			m_mouseKeyboardModeSelectionDisplay.text = LocalizationManager.Localize("PAUSEMENU_MOUSEANDKEYBOARD");
			m_mouseAndKeyboardExplanation.SetActive(true);
		}
	}

	private void FindInputMethod()
	{
		PlayerInputBehaviour inputMethod = InputManager.GetHandler(PlayerManager.FirstPlayer.SlotIndex);
		// This is an exact type comparison, so a handler that derives from
		// AdaptiveSwitchInputMethod still takes the warning branch.
		if (inputMethod.GetType().Equals(typeof(AdaptiveSwitchInputMethod)))
		{
			m_inputMethod = (AdaptiveSwitchInputMethod)inputMethod;
			m_configAvailable = true;
		}
		else
		{
			Logger.Log(LogLevel.Warning, "ControlsSelection currently only works with new InputMethod_AdaptiveSwitch");
			m_inputMethod = null;
			m_configAvailable = false;
		}
		UpdateDisplay();
	}
}
