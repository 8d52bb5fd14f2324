/*
 * Lets code read game settings through GameConfig.ActiveConfig, which forwards to the
 * GameConfigSettings asset referenced by a selector asset. The selector is found lazily: Awake
 * stores the instance when Unity loads the asset, and otherwise the first access to Instance loads
 * it from Resources at ConfigPaths.GameConfigPath. GameConfigSettings is a plain data asset of
 * build, menu, demo, UI, analytics, social, content and rendering switches read elsewhere, for
 * example cheatsEnabled and vehicleDB by CheatController.
 */
using UnityEngine;

namespace Pelnevia.Downhill.Config
{
    [CreateAssetMenu(
        fileName = "newGameConfiguration",
        menuName = "Pelnevia Industries/Config/Game Configuration Selector",
        order = 72
    )]
    public class GameConfig : ScriptableObject
    {
        static GameConfig s_instance;

        [SerializeField]
        GameConfigSettings m_activeConfig;

        public static GameConfig Instance
        {
            get
            {
                // Unity's null check is also true for a destroyed asset, so a lost reference
                // triggers a fresh load; if nothing exists at the path, Instance stays null and
                // ActiveConfig throws NullReferenceException.
                if (s_instance == null)
                {
                    s_instance =
                        Resources.Load<GameConfig>(ConfigPaths.GameConfigPath);
                }
                return s_instance;
            }
        }

        // Use this for initialization
        void Awake()
        {
            // Save a reference to the scriptable object asset so that you can
            // get these settings back at runtime
            s_instance = this;
        }

        public static GameConfigSettings ActiveConfig
        {
            // Returns whatever settings asset is assigned in the inspector, or null when that slot
            // is empty.
            get { return Instance.m_activeConfig; }
        }
    }

    [CreateAssetMenu(
        fileName = "newGameConfiguration",
        menuName = "Pelnevia Industries/Config/Game Configuration",
        order = 72
    )]
    public class GameConfigSettings : ScriptableObject
    {
        // General Build Options
        [Header("Build Options")]
        public string buildName = "UnnamedBuild";
        /// <summary>
        /// Field initializers only seed newly created assets; values saved in an existing asset
        /// take precedence over them.
        /// </summary>
        public string niceBuildName = "Unnamend Build";
        public bool useObfuscation = true;

        public Sprite splashScreen;

        [Header("Full Menu / Single Route")]
        public bool singleMountainMode;
        public Mountain singleMountain;
        public int singleTrackRoute;
        public Mountain[] includedMountains;

        [Header("Demo / Showcase Options ")]
        // Idle Timeout
        public bool idleTimeout;
        // Showcase / Expo Mode
        [Tooltip("Demo Mode - Limit Run to specified Time")]
        public bool oneMinuteDemo;

        public bool highscoreScreenShowcaseMode;

        [Header("UI Options")]

        [Tooltip("Logo overlay during gameplay")]
        public bool gameLogoOverlay;
        [Tooltip("Text overlay during gameplay: e.g. \"Gamescom Demo Version\"")]
        public bool permanentDescriptionOverlay;
        public bool resetControlsAfterEachRun;
        public bool cheatsEnabled;
        [Tooltip("Enable FeedbackUI feature")]
        public bool feedbackUI = true;
        [Tooltip("Show FPS, Arrow, Hide UI etc")]
        public bool uiConfigShortkeysEnabled;
        [Tooltip("Query and Show information about possible updates.")]
        public bool updateNotification = true;
        public bool showSettingsMenu = true;
        public bool showQuitToMenuInMenu = true;
        public bool showQuitGameInMenu = true;
        [Header("Control Configuration Options")]
        public bool showGamepadConfig = true;
        public bool showKeyboardMouseConfig = true;


        [Header("Analytics")]
        public bool unityAnalyticsEnabled;
        public bool googleAnalyticsEnabled;
        public bool gameAnalyticsEnabled;

        // Networking
        public enum SocialApiMode
        {
            /// <summary>
            /// Serialized enums store the underlying number, so reordering these members changes
            /// which mode existing assets select; First is the default.
            /// </summary>
            First,
            Second,
            Third,
            Fourth
        }

        public bool socialAPICreateNewPlayerOnReset = true;
        [Header("Social")]
        public SocialApiMode socialAPI;
        public string socialGameID = "lmd_alpha";
        public bool socialAPIProductionEnv;

        [Header("Content Configuration")]
        public Vehicle.Configuration.VehicleConfigurationDatabase vehicleDB;

        // Blood
        public bool allowBlood = true;

        [Header("Debug / Capture Settings")]
        public bool cinematicCaptureCameras;

        // local multiplayer stuff:
        public int maxPlayer = 1;

        // GPU Instancing
        public bool useGeometryInstancing = true;

        // Post-Processing
        [HideInInspector]
        public bool usePostProcessingStackV2 = true;

        // this is the name + version string that appears in the main menu
        public string NiceBuildNameWithVersion
        {
            // Appends a fixed suffix: niceBuildName "Demo" gives "Demo v0.00".
            get { return niceBuildName + " v0.00"; }
        }
    }
}
