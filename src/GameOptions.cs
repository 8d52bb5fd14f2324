/*
 * Holds the player's options as five serializable sections (game, input, graphics, display,
 * audio), each a SaveableSection whose property setters store a backing field and call SaveChanges
 * only when the value actually changes. The GameOptions constructor creates the sections and
 * assigns defaults through those setters. It then finds the section properties by reflection and
 * calls SetOwner on each. SaveChanges() writes through SettingsManager and then calls Persist on
 * each section, and reloading and version stamping also go through SettingsManager. Attributes on
 * the properties carry each option's label key, order, control kind and restart flag.
 */
using Pelnevia.Downhill.Input;
using Pelnevia.Downhill.Input.Devices;
using Pelnevia.Downhill.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class GameOptions : SaveableData {
	#region Enumerations
    [Serializable, Category("OPTIONS_CATEGORY_INPUT", 40)]
    public class InputSettings : SaveableSection
    {
        #region Fields

        //General
        [SerializeField] int mod;
        [SerializeField] bool hptc;

        //Adaptive input
        [SerializeField] int adGP;
        /// <summary>
        /// The adaptive configurations are kept as raw ints and cast to their enum types in the
        /// properties below, so the saved data holds the enums' numeric values.
        /// </summary>
        [SerializeField] int adKB;
        [SerializeField] int adMO;

        #endregion

        public InputSettings() { }


        #region Attributes

        protected override GameEvent Location => GameEvent.SETTINGS_INPUT;

        public InputManager.InputMethod Mode
        {
            get =>  InputManager.InputMethod.Rewired;
            set { if (mod != (int)value) { mod = (int)value; SaveChanges(false); } }
        }

        [DropdownOption("OPTIONS_CONTROLS_GAMEPAD", typeof(GamepadConfigurations_LOCA), 10, false)]
        public GamepadConfigurations AdaptiveGamepad
        {
            get => (GamepadConfigurations)adGP;
            // The three adaptive configuration setters pass true to SaveChanges, while every other
            // setter in this document passes false.
            set { if (adGP != (int)value) { adGP = (int)value; SaveChanges(true); } }
        }
        [DropdownOption("OPTIONS_CONTROLS_KEYBOARD", typeof(KeyboardConfigurations_LOCA), 20, false)]
        public KeyboardConfigurations AdaptiveKeyboard
        {
            get => (KeyboardConfigurations)adKB;
            set { if (adKB != (int)value) { adKB = (int)value; SaveChanges(true); } }
        }
        [DropdownOption("OPTIONS_CONTROLS_MOUSE", typeof(MouseConfigurations_LOCA), 30, false)]
        public MouseConfigurations AdaptiveMouse
        {
            get => (MouseConfigurations)adMO;
            set { if (adMO != (int)value) { adMO = (int)value; SaveChanges(true); } }
        }


        [ToggleOption("OPTIONS_CONTROLS_VIBRATION", 12, true)]
        public bool Haptic
        {
            get => hptc;
            set { if (hptc != value) { hptc = value; SaveChanges(false); } }
        }

        [Obsolete("Old input method, not used anymore at the moment! Do not show in settings menu.")]
        public TouchSteeringController.SteerMode Touch_UIMode
        {
            get => TouchSteeringController.SteerMode.TouchWorld;
            set => throw new NotImplementedException("Deprecated input mode");
        }
        #endregion
    }
    [Serializable, Category("OPTIONS_CATEGORY_DISPLAY", 20)]
    public class DisplaySettings : SaveableSection
    {
        //All available resolutions
        public static Resolution[] AvaiableResolutions;

        [SerializeField] Resolution dRs;
        [SerializeField] bool dFS;
        [SerializeField] bool vsy;


        /// <summary>
        /// Every construction overwrites the static AvaiableResolutions with Screen.resolutions, so
        /// all instances and ResolutionChoices share the list from the most recent construction;
        /// the index-based members below read null until one DisplaySettings has been created.
        /// </summary>
        public DisplaySettings() : base()
        {
            //Store all available resolutions


            AvaiableResolutions = Screen.resolutions;
        }

        #region Attributes

        protected override GameEvent Location => GameEvent.SETTINGS_DISPLAY;

        public Resolution Resolution
        {
            get => dRs;
            // The whole Resolution struct is compared, so a change in refresh rate alone counts as
            // a change and is saved.
            set { if(!dRs.Equals(value)) { dRs = value; SaveChanges(false); } }
        }

        [DropdownOption("OPTIONS_DISPLAY_RESOLUTION", typeof(ResolutionChoices), 0, false)]
        public int ResolutionIndex
        {
            // The dropdown value is a position in AvaiableResolutions, worked out again from the
            // stored resolution on every read.
            get => IndexFromResolution(dRs);
            // An index outside AvaiableResolutions throws from the array access before anything is
            // stored; otherwise a save happens only if the resolution at that index differs from
            // the stored one.
            set { Resolution temp = ResolutionFromIndex(value); if (!dRs.Equals(temp)) { dRs = temp; SaveChanges(false); } }
        }
        [ToggleOption("OPTIONS_DISPLAY_FULLSCREEN", 10, false)]
        public bool FullScreen
        {
            get => dFS;
            set { if (dFS != value) { dFS = value; SaveChanges(false); } }
        }
        [ToggleOption("OPTIONS_DISPLAY_VSYNC", 20, false)]
        public bool VSync
        {
            get => vsy;
            set { if (vsy != value) { vsy = value; SaveChanges(false); } }
        }


        public class ResolutionChoices : OptionChoices
        {
            public override Dictionary<string, int> Choices
            {
                get
                {
                    // Keys are the resolutions' ToString text and values their array positions;
                    // when two entries give the same text only the first position is kept, so the
                    // map can be shorter than the array. The map is rebuilt from the static array
                    // on every read.
                    var dict = new Dictionary<string, int>(AvaiableResolutions.Length);
                    for (int i = 0; i < AvaiableResolutions.Length; i++)
                    {
                        if (!dict.ContainsKey(AvaiableResolutions[i].ToString()))
                            dict.Add(AvaiableResolutions[i].ToString(), i);
                    }

                    return dict;
                }
            }
        }
        

        #endregion
        //Get the resolution at the given index of the available resolutions
        private Resolution ResolutionFromIndex(int index) {
            return AvaiableResolutions[index];
        }
        //Get the index of the corresponding resolution in the available resolutions
        private int IndexFromResolution(Resolution res) {
            // Starts at 0, which is also the result when no entry matches the stored width and
            // height. Example: with [1920x1080@60, 1920x1080@144], a stored 1920x1080@75 gives 1,
            // a stored 1920x1080@60 returns 0 at once, and 1280x720 gives 0.
            int index = 0;
            for (int i = 0; i < AvaiableResolutions.Length; i++) {
                // The Refresh rate of a Usual Monitor does not correspond to the refresh rate of the resolution.
                // If they are of similar resolution, the app will just choose the last matching one
                if (res.height == AvaiableResolutions[i].height &&
                    res.width == AvaiableResolutions[i].width) {
                    index = i;
                    if (res.refreshRate == AvaiableResolutions[i].refreshRate) {
                        return i;
                    }
                }
            }
            return index;
        }
    }
    [Serializable, Category("OPTIONS_CATEGORY_GRAPHICS", 30)]
    public class GraphicSettings : SaveableSection {
        #region Fields
        /// <summary>
        /// qLv holds the RenderQuality preset; the other ints hold BoostLevel tiers, which are all
        /// overwritten together whenever a preset other than Disabled is chosen.
        /// </summary>
        [SerializeField] int qLv;
        //PostProcess
        [SerializeField] bool pFX;

        [SerializeField] int shw;
        [SerializeField] int ptl;
        [SerializeField] bool ani;
        [SerializeField] int dtl;


        //PostProcess AA
        [SerializeField] int pAA;

        //Post Process Effects
        [SerializeField] int pDF;
        [SerializeField] int pAO;

        #endregion

        // Read from the preset, so it also follows a preset loaded from the save.
        private bool m_isCustom => qLv == (int)RenderQuality.Disabled;

        /// <summary>
        /// True only while ApplyPreset writes the tier properties, so their setters' MarkCustom
        /// calls do nothing; without it the first tier write would switch the preset to Disabled,
        /// and the later lines that read qLv would then use Disabled.
        /// </summary>
        private bool m_isOverriding;

        #region Constructor

        public GraphicSettings() : base() { }
        #endregion
        
        #region Attributes

        protected override GameEvent Location => GameEvent.SETTINGS_GRAPHICS;

        [DropdownOption("OPTIONS_GRAPHICS_PRESET", typeof(QualityPreset_LOCA), 0, true)]
        public RenderQuality QualityLevel
        {
            get => (RenderQuality)qLv;
            set 
            { 
                if (qLv != (int)value) 
                { 
                    // qLv is assigned before ApplyPreset, which reads it. The tiers are therefore
                    // written before this SaveChanges call and are already updated when the
                    // preset-changed event is raised.
                    qLv = (int)value;
                    ApplyPreset();
                    SaveChanges(false);
                    EventBus.Trigger(GameEvent.SETTINGS_QUALITY_PRESET_CHANGED);
                } 
            }
        }

        private void ApplyPreset() {
            if (!m_isCustom) {
                m_isOverriding = true;
                // Tiers derive from the preset's numeric value. For a preset stored as 3, shadows,
                // anti-aliasing, depth of field and ambient occlusion become tier 2, particles
                // tier 1 (never below 0), and anisotropic filtering is on because 3 > 0.
                BoostLevel qtr = (BoostLevel)(qLv-1);
                ShadowQuality = qtr;
                AnisotropicFiltering = qLv > 0;
                AntiAliasing = qtr;
                Particles = (BoostLevel)Mathf.Max(0, qLv - 2);
                DepthOfField = qtr;
                AmbientOcclusion = qtr;
                m_isOverriding = false;
            }
        }
        /// <summary>
        /// Called by each graphics setter below after it stores a change. If a preset is active and
        /// none is being applied, a single value was edited by hand, so the preset becomes
        /// Disabled. That runs the QualityLevel setter, which skips ApplyPreset because Disabled
        /// counts as custom, saves, and raises the preset-changed event.
        /// </summary>
        private void MarkCustom() {
            if (!m_isOverriding && !m_isCustom) {
                QualityLevel = RenderQuality.Disabled;
            }
        }


        public bool PostEffects
        {
            get => true;
            set { if (pFX != value) { pFX = value; MarkCustom(); SaveChanges(false); } }
        }
        [DropdownOption("OPTIONS_GRAPHICS_SHADOWQUALITY", typeof(QualityTier_LOCA_OFF_LOW_MEDIUM_HIGH), 10, true)]
        public BoostLevel ShadowQuality
        {
            get => (BoostLevel)shw;
            set { if (shw != (int)value) { shw = (int)value;  MarkCustom(); SaveChanges(false); } }
        }

        [DropdownOption("OPTIONS_GRAPHICS_PARTICLES", typeof(QualityTier_LOCA_OFF_LOW_MEDIUM_HIGH), 11, true)]
        public BoostLevel Particles
        {
            get => (BoostLevel)ptl;
            set { if (ptl != (int)value) { ptl = (int)value; MarkCustom(); SaveChanges(false); } }
        }
        [ToggleOption("OPTIONS_GRAPHICS_ANISOTROPIC", 25, true)]
        public bool AnisotropicFiltering
        {
            get => ani;
            set { if (ani != value) { ani = value; MarkCustom(); SaveChanges(false); } }
        }
        [DropdownOption("OPTIONS_GRAPHICS_ANTIALIASING", typeof(QualityTier_LOCA_OFF_LOW_MEDIUM_HIGH), 20, true)]
        public BoostLevel AntiAliasing
        {
            get => (BoostLevel)pAA;
            set { if (pAA != (int)value) { pAA = (int)value;  MarkCustom(); SaveChanges(false); } }
        }


        [DropdownOption("OPTIONS_GRAPHICS_DOF", typeof(QualityTier_LOCA_OFF_LOW_MEDIUM_HIGH), 40, true)]
        public BoostLevel DepthOfField
        {
            get => (BoostLevel)pDF;
            set { if (pDF != (int)value) { pDF = (int)value; MarkCustom(); SaveChanges(false); } }
        }
        [DropdownOption("OPTIONS_GRAPHICS_SSAO", typeof(QualityTier_LOCA_OFF_LOW_MEDIUM_HIGH), 50, true)]
        public BoostLevel AmbientOcclusion
        {
            get => (BoostLevel)pAO;
            set { if (pAO != (int)value) { pAO = (int)value; MarkCustom(); SaveChanges(false); } }
        }


        #endregion
    }

    [Serializable, Category("OPTIONS_CATEGORY_AUDIO", 50)]
    public class AudioSettings : SaveableSection {
        [SerializeField] int vMst;
        [SerializeField] int vFX;
        [SerializeField] int vUI;
        [SerializeField] int vMu;

        public AudioSettings() : base() { }

        protected override GameEvent Location => GameEvent.SETTINGS_AUDIO;

        [SliderOption("OPTIONS_AUDIO_MASTER", 0, 100, 5, 0, true)]
        public int MasterVolume
        {
            get => vMst;
            // The stored value is clamped to 0..100, the slider's range, so 130 is stored as 100
            // and -20 as 0.
            set { if(vMst != value) { vMst = Mathf.Clamp(value,0,100); SaveChanges(false); } }
        }
        [SliderOption("OPTIONS_AUDIO_SFX", 0, 100, 5, 10, true)]
        public int FXVolume
        {
            get => vFX;
            set { if (vFX != value) { vFX = Mathf.Clamp(value, 0, 100); SaveChanges(false); } }
        }
        [SliderOption("OPTIONS_AUDIO_UI", 0, 100, 5, 20, true)]
        public int UIVolume
        {
            get => vUI;
            set { if (vUI != value) { vUI = Mathf.Clamp(value, 0, 100); SaveChanges(false); } }
        }
        [SliderOption("OPTIONS_AUDIO_MUSIC", 0, 100, 5, 50, true)]
        public int MusicVolume
        {
            get => vMu;
            set { if (vMu != value) { vMu = Mathf.Clamp(value, 0, 100); SaveChanges(false); } }
        }
    }


    [Serializable, Category("OPTIONS_CATEGORY_GAME", 0)]
    public class GameSettings : SaveableSection {
        [SerializeField] int mnV;
        [SerializeField] int sbV;
        [SerializeField] int ptc;
        [SerializeField] bool bld;
        [SerializeField] int lng;

        public GameSettings() : base() { }

        protected override GameEvent Location => GameEvent.SETTINGS_GAME;

        /// <summary>
        /// MainVersion, SubVersion and PatchLevel carry no option attribute, unlike Blood and
        /// Language. UpdateVersionInfo writes all three, and Initialize reads MainVersion and
        /// SubVersion.
        /// </summary>
        public int MainVersion
        {
            get => mnV;
            set { if (mnV != value) { mnV = value; SaveChanges(false); } }
        }
        public int SubVersion
        {
            get => sbV;
            set { if (sbV != value) { sbV = value; SaveChanges(false); } }
        }
        public int PatchLevel
        {
            get => ptc;
            set { if (ptc != value) { ptc = value; SaveChanges(false); } }
        }

        [ToggleOption("OPTIONS_GAME_BLOOD", 0, false)]
        public bool Blood
        {
            get => bld;
            set { if (bld != value) { bld = value; SaveChanges(false); } }
        }
        /// <summary>
        /// The enum type itself is passed, so the dropdown's choices come from the enum's members,
        /// leaving out those with negative values.
        /// </summary>
        [DropdownOption("OPTIONS_GAME_LANGUAGE", typeof(LocalizationManager.Language), 0, true)]
        public LocalizationManager.Language Language
        {
            get => (LocalizationManager.Language)lng;
            set { if(lng != (int)value) { lng = (int)value; SaveChanges(false); } }
        }
    }
	#endregion
	#region Fields

	/// <summary>
	/// The public properties below expose these sections with private setters. The reflection
	/// passes in the constructor and in NotifySectionsSaved find the sections through those
	/// properties.
	/// </summary>
	[SerializeField] GameSettings game;
	[SerializeField] InputSettings input;
	[SerializeField] GraphicSettings graphics;
	[SerializeField] DisplaySettings display;
	[SerializeField] AudioSettings audio;

	#endregion

	/// <summary>
	/// Each default goes through a property setter, so each one that changes a field also calls
	/// SaveChanges. SetOwner is called on the sections only after all defaults are set.
	/// </summary>
	public GameOptions() : base() {
		//Create all the settings on creation

		game = new GameSettings();
		input = new InputSettings();
		graphics = new GraphicSettings();
        display = new DisplaySettings();
		audio = new AudioSettings();

        input.Mode = GetDefaultInputMethod();
        input.Haptic = true;
        input.AdaptiveGamepad = GamepadConfigurations.Absolute;
        input.AdaptiveMouse = MouseConfigurations.DistanceBased;
        input.AdaptiveKeyboard = KeyboardConfigurations.Default;

		//Graphics
        graphics.PostEffects = true;
        // Setting the preset first applies its tiers; each explicit tier assignment after it then
        // calls MarkCustom if it changes a value the preset set, which turns the preset to
        // Disabled.
        graphics.QualityLevel = RenderQuality.Strong;
        graphics.ShadowQuality = BoostLevel.Strong;
        graphics.AmbientOcclusion = BoostLevel.Strong;
        graphics.AntiAliasing = BoostLevel.Strong;
        graphics.DepthOfField = BoostLevel.Strong;
        graphics.Particles = BoostLevel.Strong;

        //Display
        display.Resolution = Screen.currentResolution;
        display.FullScreen = true;
        // VSync defaults to on when the engine's QualitySettings.vSyncCount is above 0.
        display.VSync = QualitySettings.vSyncCount > 0;

        //Audio
        audio.MasterVolume = 100;
        audio.FXVolume = 75;
        audio.UIVolume = 50;
        audio.MusicVolume = 25;

        //Game
        game.Language = LocalizationManager.Language.en;
        game.Blood = true;
        game.MainVersion = 0;
        game.SubVersion = 0;

        // Matches only properties whose type's direct base class is SaveableSection, which
        // includes Game, Input, Graphics, Display and Audio; a section type that inherits
        // SaveableSection through another class would be skipped.
        foreach(var prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (prop.PropertyType.BaseType.Equals(typeof(SaveableSection)))
            {
                (prop.GetValue(this, null) as SaveableSection).SetOwner(this);
            }
        }
    }


    #region Accessors


    public GameSettings Game
    {
        get => game;
        private set => game = value;
    }
	public InputSettings Input {
		get => input;
		private set => input = value;
	}
	public GraphicSettings Graphics {
		get => graphics;
		private set => graphics = value;
	}
	public DisplaySettings Display {
		get => display;
		private set => display = value;
	}
	public AudioSettings Audio {
		get => audio;
		private set => audio = value;
	}
    #endregion

    private InputManager.InputMethod GetDefaultInputMethod() {
        return InputManager.InputMethod.Rewired;
    }

    /// <summary>
    /// Hands the stored MainVersion and SubVersion, which the constructor defaults to 0 and 0, to
    /// SettingsManager.CheckVersionUpgrade.
    /// </summary>
    public override void Initialize() {
        SettingsManager.CheckVersionUpgrade(Game.MainVersion, Game.SubVersion);
    }

    #region Implementation


    /// <summary>
    /// Saves the settings on the hard drive
    /// </summary>
    public void SaveChanges() {
		Logger.Log(LogLevel.Debug, "Saving changes...");

        // The settings are written first, and Persist runs on each section only after the write
        // call has returned.
        SettingsManager.Settings.SaveSettings(true);

        NotifySectionsSaved();
	}
    /// <summary>
    /// Notify all the categories that the settings were saved.
    /// </summary>
    private void NotifySectionsSaved()
    {
        // Uses the same direct-base SaveableSection filter as the constructor, so Persist reaches
        // the same sections that received SetOwner.
        foreach (var prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (prop.PropertyType.BaseType.Equals(typeof(SaveableSection)))
            {
                (prop.GetValue(this, null) as SaveableSection).Persist();
            }
        }
    }

    public void ResetPlayerProfile() {
        // Reloads through SettingsManager rather than resetting the fields here, then runs the
        // same Persist pass used after a save.
        SettingsManager.Settings.LoadSettings();
        // Edits shown live (PersistOnChange) are taken back in the engine too.
        NotifySectionsSaved();
	}

    public void UpdateVersionInfo() {
        // The three version setters and the save run between setting LoadState to Open and setting
        // it back to Closed. Each setter also calls SaveChanges(false) if its value changes,
        // before the explicit SaveSettings(true).
        SettingsManager.Settings.LoadState = InitState2.Open;
        game.MainVersion = BuildInfo.GetMainVersion();
        game.SubVersion = BuildInfo.GetSubVersion();
        game.PatchLevel = BuildInfo.GetPatchLevel();
        SettingsManager.Settings.SaveSettings(true);
        SettingsManager.Settings.LoadState = InitState2.Closed;
	}

    /// <summary>
    /// The demo line is added only for main version 0 with a sub version below 1, so 0.0 gets it
    /// while 0.1 and 1.0 do not. The message is logged at Info level in every case, with only the
    /// heading if no upgrade step matched.
    /// </summary>
    protected override void ApplyValidated(int mainVersion, int subVersion)
    {
        var sb = MessageFormatter.StartMessage();
        sb.Append("Upgrading user settings:\n");
        if (mainVersion == 0 && subVersion < 1)
        {
            sb.Append("-- Upgrade from demo/pre alpha to alpha --");
        }
        Logger.Log(LogLevel.Info, MessageFormatter.GetMessage());
    }

    #endregion
}
