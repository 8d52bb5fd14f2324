/// <summary>
/// String keys for the option categories and the single options, grouped as game, input, display,
/// graphics, UI and audio. Each option key follows an OPTIONS, category, setting pattern, as in
/// OPTIONS_GRAPHICS_SSAO. Input options use CONTROLS in place of INPUT, and the UI volume key sits
/// under AUDIO, so no option key carries the UI category word. All members are compile-time
/// constants. Code in other assemblies therefore gets the text copied in when it is built, and
/// changing a key's text alters the string every user of that constant sees.
/// </summary>
public static class OptionKeys
{
    public const string CategoryGameKey = "OPTIONS_CATEGORY_GAME";
	public const string CategoryInputKey = "OPTIONS_CATEGORY_INPUT";
	public const string CategoryDisplayKey = "OPTIONS_CATEGORY_DISPLAY";
	public const string CategoryGraphicsKey = "OPTIONS_CATEGORY_GRAPHICS";
	public const string CategoryUiKey = "OPTIONS_CATEGORY_UI";
	public const string CategoryAudioKey = "OPTIONS_CATEGORY_AUDIO";
	public const string BloodOptionKey = "OPTIONS_GAME_BLOOD";
	public const string LanguageOptionKey = "OPTIONS_GAME_LANGUAGE";
	public const string GamepadOptionKey = "OPTIONS_CONTROLS_GAMEPAD";
	public const string MouseOptionKey = "OPTIONS_CONTROLS_MOUSE";
	public const string KeyboardOptionKey = "OPTIONS_CONTROLS_KEYBOARD";
	public const string VibrationOptionKey = "OPTIONS_CONTROLS_VIBRATION";
	public const string ResolutionOptionKey = "OPTIONS_DISPLAY_RESOLUTION";
	public const string FullscreenOptionKey = "OPTIONS_DISPLAY_FULLSCREEN";
	public const string VsyncOptionKey = "OPTIONS_DISPLAY_VSYNC";
	public const string GraphicsPresetOptionKey = "OPTIONS_GRAPHICS_PRESET";
	public const string ShadowQualityOptionKey = "OPTIONS_GRAPHICS_SHADOWQUALITY";
	public const string ParticlesOptionKey = "OPTIONS_GRAPHICS_PARTICLES";
	public const string AnisotropicOptionKey = "OPTIONS_GRAPHICS_ANISOTROPIC";
	public const string AntialiasingOptionKey = "OPTIONS_GRAPHICS_ANTIALIASING";
	public const string DofOptionKey = "OPTIONS_GRAPHICS_DOF";
	public const string SsaoOptionKey = "OPTIONS_GRAPHICS_SSAO";
	public const string MasterVolumeOptionKey = "OPTIONS_AUDIO_MASTER";
	public const string SfxVolumeOptionKey = "OPTIONS_AUDIO_SFX";
	public const string UiVolumeOptionKey = "OPTIONS_AUDIO_UI";
	public const string MusicVolumeOptionKey = "OPTIONS_AUDIO_MUSIC";
}
