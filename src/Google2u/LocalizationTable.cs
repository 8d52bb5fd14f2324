/*
 * Keeps a fixed, in-memory table of interface text keys, each with an English and a German string,
 * and returns one row for a key given either as a rowIds value or as its name. The single
 * LocalizationTable is built the first time the nested holder class is used, and its private
 * constructor fills Rows with one LocalizationTableRow per key. Lookup does no searching: the key
 * becomes its rowIds integer, and that integer is used directly as an index into Rows. rowNames,
 * rowIds and the order of the constructor's Rows.Add calls must therefore list the keys in the
 * same sequence. String lookups go through Enum.Parse. A name it rejects is logged with Unity's
 * Debug.LogError and gives null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Google2u
{
	/// <summary>
	/// Sealed, and its only constructor is private, so the object reached through Instance is the
	/// only LocalizationTable there can be. It implements IGoogle2uDB. Its GetGenRow overloads
	/// return rows typed as IGoogle2uRow, while its GetRow overloads return the same objects as
	/// LocalizationTableRow.
	/// </summary>
	public sealed class LocalizationTable : IGoogle2uDB
	{
		/// <summary>
		/// Every key as a string, in the same order as rowIds and as the rows added to Rows, so
		/// rowNames[i] names the rowIds member whose value is i. For example rowNames[3] is
		/// GENERIC_BUTTON_CANCEL, and (int)rowIds.GENERIC_BUTTON_CANCEL is also 3. The array is
		/// public and writable, and none of the lookup methods in this class read it, so editing an
		/// entry here does not change which row any lookup returns.
		/// </summary>
		public string[] rowNames =
		{
		"GENERIC_ICON_ONLY",
		"GENERIC_ICON_ONLY_2",
		"GENERIC_BUTTON_OK",
		"GENERIC_BUTTON_CANCEL",
		"GENERIC_BUTTON_BACK",
		"GENERIC_BUTTON_YES",
		"GENERIC_BUTTON_NO",
		"GENERIC_BUTTON_CONFIRM",
		"GENERIC_BUTTON_DISMISS",
		"GENERIC_BUTTON_SELECT",
		"GENERIC_PAUSE",
		"GENERIC_PLAYER",
		"GENERIC_RANK",
		"GENERIC_BESTTIME",
		"GENERIC_TIME",
		"GENERIC_SCORE",
		"GENERIC_LEADERBOARD",
		"GENERIC_SECTION",
		"GENERIC_ROUTE",
		"GENERIC_PAGE",
		"GENERIC_PAGE_XOFY",
		"GENERIC_NAME",
		"GENERIC_EMAIL",
		"GENERIC_SELECT",
		"GENERIC_DAILY",
		"GENERIC_MONTHLY",
		"GENERIC_ALLTIME",
		"GENERIC_KMH",
		"GENERIC_MPH",
		"GENERIC_LOADING",
		"GENERIC_MOUSE",
		"GENERIC_GAMEPAD",
		"GENERIC_KEYBOARD",
		"GENERIC_METERS",
		"GENERIC_BIKE",
		"KEY_ENTER",
		"KEY_BACKSPACE",
		"KEY_RETURN",
		"KEY_SPACE",
		"KEY_LEFTALT",
		"KEY_RIGHTALT",
		"KEY_LEFTCTRL",
		"KEY_RIGHTCTRL",
		"KEY_LEFTCOMMAND",
		"KEY_RIGHTCOMMAND",
		"KEY_UPARROW",
		"KEY_DOWNARROW",
		"KEY_LEFTARROW",
		"KEY_RIGHTARROW",
		"MENU_LVL",
		"MENU_LVL_HEADING",
		"MENU_RESTART",
		"MENU_BIKE_CONF",
		"MENU_BIKE_CONF_HEADING",
		"MENU_INPUT",
		"MENU_INPUT_HEADING",
		"MENU_DEV",
		"MENU_DEV_HEADING",
		"MENU_DEV_RESET_HS",
		"MENU_DEV_TOGGLE_VIEW",
		"MENU_QUIT",
		"MENU_SECTION",
		"MENU_ALL",
		"MENU_OPTIONS",
		"MENU_NAVIGATE",
		"DIALOG_RESTART",
		"DIALOG_RESTART_CONFIRM",
		"DIALOG_QUIT",
		"DIALOG_QUIT_CONFIRM",
		"PLAYSCREEN_RESTART",
		"PLAYSCREEN_RESET_DEMO",
		"PLAYSCREEN_RESTART_GAME",
		"PLAYSCREEN_HIGHSCORE",
		"PLAYSCREEN_RESTARTAFTERCRASH",
		"PLAYSCREEN_SHOWRESULTS",
		"HIGHSCORE_HEADER",
		"HIGHSCORE_PLAYER_PROFILE",
		"HIGHSCORE_RESTART",
		"HIGHSCORE_ENTER_NAME",
		"HIGHSCORE_ENTER_NAME_TITLE",
		"HIGHSCORE_ENTER_NAME_FIELD",
		"HIGHSCORE_ENTER_EMAIL_FIELD",
		"HIGHSCORE_CONNECTIONERROR",
		"HIGHSCORE_YOUROVERALLRANK",
		"HIGHSCORE_KEYBOARD",
		"UPDATE_HEADER",
		"UPDATE_TEXT",
		"STARTMENU_HEADER",
		"STARTMENU_BUTTON_STARTGAME",
		"STARTMENU_BUTTON_CREDITS",
		"STARTMENU_BUTTON_QUITTODESKTOP",
		"PAUSEMENU_HEADER",
		"PAUSEMENU_BUTTON_CONTINUE",
		"PAUSEMENU_BUTTON_RESTARTCHECKPOINT",
		"PAUSEMENU_BUTTON_RESTARTRUN",
		"PAUSEMENU_BUTTON_QUITTOMENU",
		"PAUSEMENU_SELECTGAMEPADCONTROLS",
		"PAUSEMENU_SCREENBASEDCONTROLS",
		"PAUSEMENU_LEFTRIGHTCONTROLS",
		"PAUSEMENU_SCREENBASEDEXPLANATION",
		"PAUSEMENU_LEFTRIGHTEXPLANATION",
		"PAUSEMENU_SELECTKEYBOARDCONTROLS",
		"PAUSEMENU_MOUSEANDKEYBOARD",
		"PAUSEMENU_MOUSEORKEYBOARD",
		"PAUSEMENU_MOUSEEXPLANATION",
		"PAUSEMENU_KEYBOARDEXPLANATION",
		"PAUSEMENU_MOUSEKEYBOARDEXPLANATION",
		"PAUSEMENU_MOUSEERROR",
		"PAUSEMENU_KEYBOARDERROR",
		"PAUSEMENU_GAMEPADERROR",
		"PAUSEMENU_QUITTODESKTOPWARNING",
		"PAUSEMENU_QUITTOMENUWARNING",
		"PAUSEMENU_RESTARTRUNWARNING",
		"GAMEMENU_HEADER_MOUNTAINS",
		"GAMEMENU_HEADER_BIKE",
		"GAMEMENU_HEADER_RIDER",
		"GAMEMENU_HEADER_MODESELECTION",
		"MODESELECTION_MODE_FREERIDE",
		"MODESELECTION_MODE_TIMETRIAL",
		"MODESELECTION_MODE_CHALLENGE",
		"MODESELECTION_MODE_TIMETRIALHARD",
		"MODESELECTION_MODE_VALLEYREACHED",
		"MODESELECTION_MODE_FLOWERSFOUND",
		"MODESELECTION_MODE_SECRETSFOUND",
		"MODESELECTION_MODE_NO",
		"MODESELECTION_MODE_YES",
		"MODESELECTION_MODE_FREERIDE_EXPLANATION",
		"MODESELECTION_MODE_TIMETRIAL_EXPLANATION",
		"MODESELECTION_MODE_TIMETRIALHARD_EXPLANATION",
		"ROUTESELECTION_CHANGE",
		"BIKESELECTION_CHANGE",
		"BIKESELECTION_OPENSKINS",
		"BIKESELECTION_PLAY",
		"RESULTSSCREEN_HEADER",
		"RESULTSSCREEN_TOTAL",
		"RESULTSSCREEN_SHOWRANK",
		"RESULTSSCREEN_SHOWTIME",
		"RESULTSSCREEN_CRASHES",
		"RESULTSSCREEN_AVERAGESPEED",
		"RESULTSSCREEN_TOPSPEED",
		"RESULTSSCREEN_TOP50",
		"RESULTSSCREEN_TOP30",
		"RESULTSSCREEN_TOP25",
		"RESULTSSCREEN_TOP10",
		"RESULTSSCREEN_TOP5",
		"RESULTSSCREEN_CONTINUE",
		"OPTIONS_HEADER",
		"OPTIONS_CATEGORY_GAME",
		"OPTIONS_CATEGORY_GRAPHICS",
		"OPTIONS_CATEGORY_AUDIO",
		"OPTIONS_CATEGORY_INPUT",
		"OPTIONS_CATEGORY_UI",
		"OPTIONS_CATEGORY_DISPLAY",
		"OPTIONS_BUTTON_RESTOREDEFAULTS",
		"OPTIONS_DISPLAY_RESOLUTION",
		"OPTIONS_DISPLAY_DISPLAYMODE",
		"OPTIONS_DISPLAY_FULLSCREEN",
		"OPTIONS_DISPLAY_WINDOWED",
		"OPTIONS_DISPLAY_BRIGHTNESS",
		"OPTIONS_DISPLAY_CONTRAST",
		"OPTIONS_DISPLAY_VSYNC",
		"OPTIONS_DISPLAY_REFRESHRATE",
		"OPTIONS_DISPLAY_60FPS",
		"OPTIONS_DISPLAY_30FPS",
		"OPTIONS_GRAPHICS_PRESET",
		"OPTIONS_GRAPHICS_SHADOWQUALITY",
		"OPTIONS_GRAPHICS_PARTICLES",
		"OPTIONS_GRAPHICS_ANISOTROPIC",
		"OPTIONS_GRAPHICS_SSAO",
		"OPTIONS_GRAPHICS_DOF",
		"OPTIONS_GRAPHICS_ANTIALIASING",
		"OPTIONS_GRAPHICS_WATER",
		"OPTIONS_GRAPHICS_TERRAIN",
		"OPTIONS_AUDIO_MASTER",
		"OPTIONS_AUDIO_SFX",
		"OPTIONS_AUDIO_MUSIC",
		"OPTIONS_AUDIO_UI",
		"OPTIONS_AUDIO_CHANNELS",
		"OPTIONS_AUDIO_STEREO",
		"OPTIONS_AUDIO_51",
		"OPTIONS_GAME_BLOOD",
		"OPTIONS_GAME_UIPOSITION",
		"OPTIONS_GAME_UIPOSITION_TOPLEFT",
		"OPTIONS_GAME_UIPOSITION_BOTTOMLEFT",
		"OPTIONS_GAME_UIPOSITION_TOPRIGHT",
		"OPTIONS_GAME_UIPOSITION_BOTTOMRIGHT",
		"OPTIONS_GAME_DIRECTIONARROW",
		"OPTIONS_GAME_MEASUREMENT",
		"OPTIONS_GAME_MEASUREMENT_METRIC",
		"OPTIONS_GAME_MEASUREMENT_IMPERIAL",
		"OPTIONS_GAME_MEASUREMENT_US",
		"OPTIONS_GAME_LANGUAGE",
		"OPTIONS_CONTROLS_STEERINGMODE",
		"OPTIONS_CONTROLS_VIBRATION",
		"OPTIONS_CONTROLS_GAMEPAD",
		"OPTIONS_CONTROLS_MOUSE",
		"OPTIONS_CONTROLS_KEYBOARD",
		"OPTIONS_CONTROLS_GAMEPAD_SCREENBASED",
		"OPTIONS_CONTROLS_GAMEPAD_LEFTRIGHT",
		"OPTIONS_CONTROLS_GAMEPAD_LEFTRIGHT_INVERTED",
		"OPTIONS_CONTROLS_KEYBOARD_DEFAULT",
		"OPTIONS_CONTROLS_KEYBOARD_INVERTED",
		"OPTIONS_CONTROLS_KEYBOARD_SPEED_ONLY",
		"OPTIONS_CONTROLS_MOUSE_DISTANCE",
		"OPTIONS_CONTROLS_MOUSE_BUTTONBASED",
		"OPTIONS_CONTROLS_MOUSE_DIRECTION_ONLY",
		"OPTIONS_CONTROLS_INVERT",
		"OPTIONS_ON",
		"OPTIONS_OFF",
		"OPTIONS_LOWEST",
		"OPTIONS_LOW",
		"OPTIONS_MEDIUM",
		"OPTIONS_HIGH",
		"OPTIONS_ULTRA",
		"OPTIONS_CUSTOM",
		"OPTIONS_APPLY",
		"SPLASHSCREEN_SELECTCONTROLS",
		"SPLASHSCREEN_EXPLANATION",
		"SPLASHSCREEN_RECOMMENDED",
		"SPLASHSCREEN_PRESSCONTINUE",
		"MNT_SHOWCASE",
		"MNT_QUOVADIS",
		"MNT_GAMESCOM",
		"MNT_TEST_01",
		"MNT_TEST_02",
		"MNT_ALPS_01",
		"TRAIL_ALPS_01_RIGHT",
		"TRAIL_ALPS_01_LEFT",
		"LOCATIONS_ROCKIES",
		"LOCATIONS_BLACKFOREST",
		"LOCATION_ALPS",
		"LOCATIONS_TEST_01",
		"LOCATIONS_TEST_02",
		"BIKEVALUES_SUSPENSION",
		"BIKEVALUES_SPRINTING",
		"BIKEVALUES_AGILITY",
		"BIKEVALUES_STABILITY",
		"BIKEVALUES_ACCELERATION",
		"BIKEVALUES_GRIP",
		"BIKEVALUES_VERSUS",
		"BIKEPART_FRAME",
		"BIKEPART_SUSPENSION",
		"BIKEPART_WHEELS",
		"BIKENAME_1",
		"BIKENAME_2",
		"BIKENAME_3",
		"T1_ROUTE_01",
		"T1_ROUTE_02",
		"T1_ROUTE_03",
		"T1_ROUTE_04",
		"T1_ROUTE_05",
		"T1_ROUTE_06",
		"T2_ROUTE_01",
		"T2_ROUTE_02",
		"T2_ROUTE_03",
		"T2_ROUTE_04",
		"T2_ROUTE_05",
		"T2_ROUTE_06",
		};
		
		/// <summary>
		/// The constructor fills this with 258 rows, at indexes 0 through 257, one per rowIds
		/// member and in the same order. It is a public, mutable list. Anything that inserts,
		/// removes or reorders entries after construction shifts the row that every later key
		/// resolves to. Removing entries can leave the highest keys pointing past the end of the
		/// list.
		/// </summary>
		public List<LocalizationTableRow> Rows = new List<LocalizationTableRow>();

		/// <summary>
		/// Member values are implicit: they start at 0 and rise by one in declaration order, and
		/// every lookup uses that value as the index into Rows. A new key must go in at the same
		/// position here, in rowNames and among the constructor's Rows.Add calls. Inserting it in
		/// only one of the three makes every later key return its neighbour's text.
		/// </summary>
		public enum rowIds
		{
			/// <summary>
			/// Value 0. The constructor adds this key's row first, so Rows[0] belongs to it.
			/// </summary>
			GENERIC_ICON_ONLY,
			GENERIC_ICON_ONLY_2,
			GENERIC_BUTTON_OK,
			GENERIC_BUTTON_CANCEL,
			GENERIC_BUTTON_BACK,
			GENERIC_BUTTON_YES,
			GENERIC_BUTTON_NO,
			GENERIC_BUTTON_CONFIRM,
			GENERIC_BUTTON_DISMISS,
			GENERIC_BUTTON_SELECT,
			GENERIC_PAUSE,
			GENERIC_PLAYER,
			GENERIC_RANK,
			GENERIC_BESTTIME,
			GENERIC_TIME,
			GENERIC_SCORE,
			GENERIC_LEADERBOARD,
			GENERIC_SECTION,
			GENERIC_ROUTE,
			GENERIC_PAGE,
			GENERIC_PAGE_XOFY,
			GENERIC_NAME,
			GENERIC_EMAIL,
			GENERIC_SELECT,
			GENERIC_DAILY,
			GENERIC_MONTHLY,
			GENERIC_ALLTIME,
			GENERIC_KMH,
			GENERIC_MPH,
			GENERIC_LOADING,
			GENERIC_MOUSE,
			GENERIC_GAMEPAD,
			GENERIC_KEYBOARD,
			GENERIC_METERS,
			GENERIC_BIKE,
			/// <summary>
			/// Value 35. The GENERIC_ block above holds values 0 to 34, so Rows[35] is the row the
			/// constructor builds for KEY_ENTER.
			/// </summary>
			KEY_ENTER,
			KEY_BACKSPACE,
			KEY_RETURN,
			KEY_SPACE,
			KEY_LEFTALT,
			KEY_RIGHTALT,
			KEY_LEFTCTRL,
			KEY_RIGHTCTRL,
			KEY_LEFTCOMMAND,
			KEY_RIGHTCOMMAND,
			KEY_UPARROW,
			KEY_DOWNARROW,
			KEY_LEFTARROW,
			KEY_RIGHTARROW,
			/// <summary>
			/// Value 49, the first of the MENU_ block. Its row is the fiftieth one added in the
			/// constructor.
			/// </summary>
			MENU_LVL,
			MENU_LVL_HEADING,
			MENU_RESTART,
			MENU_BIKE_CONF,
			MENU_BIKE_CONF_HEADING,
			MENU_INPUT,
			MENU_INPUT_HEADING,
			MENU_DEV,
			MENU_DEV_HEADING,
			MENU_DEV_RESET_HS,
			MENU_DEV_TOGGLE_VIEW,
			MENU_QUIT,
			MENU_SECTION,
			MENU_ALL,
			MENU_OPTIONS,
			MENU_NAVIGATE,
			DIALOG_RESTART,
			DIALOG_RESTART_CONFIRM,
			DIALOG_QUIT,
			DIALOG_QUIT_CONFIRM,
			PLAYSCREEN_RESTART,
			PLAYSCREEN_RESET_DEMO,
			PLAYSCREEN_RESTART_GAME,
			PLAYSCREEN_HIGHSCORE,
			PLAYSCREEN_RESTARTAFTERCRASH,
			PLAYSCREEN_SHOWRESULTS,
			HIGHSCORE_HEADER,
			HIGHSCORE_PLAYER_PROFILE,
			HIGHSCORE_RESTART,
			HIGHSCORE_ENTER_NAME,
			HIGHSCORE_ENTER_NAME_TITLE,
			HIGHSCORE_ENTER_NAME_FIELD,
			HIGHSCORE_ENTER_EMAIL_FIELD,
			HIGHSCORE_CONNECTIONERROR,
			HIGHSCORE_YOUROVERALLRANK,
			HIGHSCORE_KEYBOARD,
			UPDATE_HEADER,
			UPDATE_TEXT,
			STARTMENU_HEADER,
			STARTMENU_BUTTON_STARTGAME,
			STARTMENU_BUTTON_CREDITS,
			STARTMENU_BUTTON_QUITTODESKTOP,
			/// <summary>
			/// Value 91. Lookups by this member read Rows[91], the "Pause Menu" / "Pause" row.
			/// </summary>
			PAUSEMENU_HEADER,
			PAUSEMENU_BUTTON_CONTINUE,
			PAUSEMENU_BUTTON_RESTARTCHECKPOINT,
			PAUSEMENU_BUTTON_RESTARTRUN,
			PAUSEMENU_BUTTON_QUITTOMENU,
			PAUSEMENU_SELECTGAMEPADCONTROLS,
			PAUSEMENU_SCREENBASEDCONTROLS,
			PAUSEMENU_LEFTRIGHTCONTROLS,
			PAUSEMENU_SCREENBASEDEXPLANATION,
			PAUSEMENU_LEFTRIGHTEXPLANATION,
			PAUSEMENU_SELECTKEYBOARDCONTROLS,
			PAUSEMENU_MOUSEANDKEYBOARD,
			PAUSEMENU_MOUSEORKEYBOARD,
			PAUSEMENU_MOUSEEXPLANATION,
			PAUSEMENU_KEYBOARDEXPLANATION,
			PAUSEMENU_MOUSEKEYBOARDEXPLANATION,
			PAUSEMENU_MOUSEERROR,
			PAUSEMENU_KEYBOARDERROR,
			PAUSEMENU_GAMEPADERROR,
			PAUSEMENU_QUITTODESKTOPWARNING,
			PAUSEMENU_QUITTOMENUWARNING,
			PAUSEMENU_RESTARTRUNWARNING,
			GAMEMENU_HEADER_MOUNTAINS,
			GAMEMENU_HEADER_BIKE,
			GAMEMENU_HEADER_RIDER,
			GAMEMENU_HEADER_MODESELECTION,
			MODESELECTION_MODE_FREERIDE,
			MODESELECTION_MODE_TIMETRIAL,
			MODESELECTION_MODE_CHALLENGE,
			MODESELECTION_MODE_TIMETRIALHARD,
			MODESELECTION_MODE_VALLEYREACHED,
			MODESELECTION_MODE_FLOWERSFOUND,
			MODESELECTION_MODE_SECRETSFOUND,
			MODESELECTION_MODE_NO,
			MODESELECTION_MODE_YES,
			MODESELECTION_MODE_FREERIDE_EXPLANATION,
			MODESELECTION_MODE_TIMETRIAL_EXPLANATION,
			MODESELECTION_MODE_TIMETRIALHARD_EXPLANATION,
			ROUTESELECTION_CHANGE,
			BIKESELECTION_CHANGE,
			BIKESELECTION_OPENSKINS,
			BIKESELECTION_PLAY,
			RESULTSSCREEN_HEADER,
			RESULTSSCREEN_TOTAL,
			RESULTSSCREEN_SHOWRANK,
			RESULTSSCREEN_SHOWTIME,
			RESULTSSCREEN_CRASHES,
			RESULTSSCREEN_AVERAGESPEED,
			RESULTSSCREEN_TOPSPEED,
			RESULTSSCREEN_TOP50,
			RESULTSSCREEN_TOP30,
			RESULTSSCREEN_TOP25,
			RESULTSSCREEN_TOP10,
			RESULTSSCREEN_TOP5,
			RESULTSSCREEN_CONTINUE,
			/// <summary>
			/// Value 146. The OPTIONS_ block starts here, and its members keep consecutive values
			/// through OPTIONS_APPLY.
			/// </summary>
			OPTIONS_HEADER,
			OPTIONS_CATEGORY_GAME,
			OPTIONS_CATEGORY_GRAPHICS,
			OPTIONS_CATEGORY_AUDIO,
			OPTIONS_CATEGORY_INPUT,
			OPTIONS_CATEGORY_UI,
			OPTIONS_CATEGORY_DISPLAY,
			OPTIONS_BUTTON_RESTOREDEFAULTS,
			OPTIONS_DISPLAY_RESOLUTION,
			OPTIONS_DISPLAY_DISPLAYMODE,
			OPTIONS_DISPLAY_FULLSCREEN,
			OPTIONS_DISPLAY_WINDOWED,
			OPTIONS_DISPLAY_BRIGHTNESS,
			OPTIONS_DISPLAY_CONTRAST,
			OPTIONS_DISPLAY_VSYNC,
			OPTIONS_DISPLAY_REFRESHRATE,
			OPTIONS_DISPLAY_60FPS,
			OPTIONS_DISPLAY_30FPS,
			OPTIONS_GRAPHICS_PRESET,
			OPTIONS_GRAPHICS_SHADOWQUALITY,
			OPTIONS_GRAPHICS_PARTICLES,
			OPTIONS_GRAPHICS_ANISOTROPIC,
			OPTIONS_GRAPHICS_SSAO,
			OPTIONS_GRAPHICS_DOF,
			OPTIONS_GRAPHICS_ANTIALIASING,
			OPTIONS_GRAPHICS_WATER,
			OPTIONS_GRAPHICS_TERRAIN,
			OPTIONS_AUDIO_MASTER,
			OPTIONS_AUDIO_SFX,
			OPTIONS_AUDIO_MUSIC,
			OPTIONS_AUDIO_UI,
			OPTIONS_AUDIO_CHANNELS,
			OPTIONS_AUDIO_STEREO,
			OPTIONS_AUDIO_51,
			OPTIONS_GAME_BLOOD,
			OPTIONS_GAME_UIPOSITION,
			OPTIONS_GAME_UIPOSITION_TOPLEFT,
			OPTIONS_GAME_UIPOSITION_BOTTOMLEFT,
			OPTIONS_GAME_UIPOSITION_TOPRIGHT,
			OPTIONS_GAME_UIPOSITION_BOTTOMRIGHT,
			OPTIONS_GAME_DIRECTIONARROW,
			OPTIONS_GAME_MEASUREMENT,
			OPTIONS_GAME_MEASUREMENT_METRIC,
			OPTIONS_GAME_MEASUREMENT_IMPERIAL,
			OPTIONS_GAME_MEASUREMENT_US,
			OPTIONS_GAME_LANGUAGE,
			OPTIONS_CONTROLS_STEERINGMODE,
			OPTIONS_CONTROLS_VIBRATION,
			OPTIONS_CONTROLS_GAMEPAD,
			OPTIONS_CONTROLS_MOUSE,
			OPTIONS_CONTROLS_KEYBOARD,
			OPTIONS_CONTROLS_GAMEPAD_SCREENBASED,
			OPTIONS_CONTROLS_GAMEPAD_LEFTRIGHT,
			OPTIONS_CONTROLS_GAMEPAD_LEFTRIGHT_INVERTED,
			OPTIONS_CONTROLS_KEYBOARD_DEFAULT,
			OPTIONS_CONTROLS_KEYBOARD_INVERTED,
			OPTIONS_CONTROLS_KEYBOARD_SPEED_ONLY,
			OPTIONS_CONTROLS_MOUSE_DISTANCE,
			OPTIONS_CONTROLS_MOUSE_BUTTONBASED,
			OPTIONS_CONTROLS_MOUSE_DIRECTION_ONLY,
			OPTIONS_CONTROLS_INVERT,
			OPTIONS_ON,
			OPTIONS_OFF,
			OPTIONS_LOWEST,
			OPTIONS_LOW,
			OPTIONS_MEDIUM,
			OPTIONS_HIGH,
			OPTIONS_ULTRA,
			OPTIONS_CUSTOM,
			OPTIONS_APPLY,
			SPLASHSCREEN_SELECTCONTROLS,
			SPLASHSCREEN_EXPLANATION,
			SPLASHSCREEN_RECOMMENDED,
			SPLASHSCREEN_PRESSCONTINUE,
			/// <summary>
			/// Value 220. The mountain, trail, location, bike and route keys that follow run up to
			/// the last value, 257.
			/// </summary>
			MNT_SHOWCASE,
			MNT_QUOVADIS,
			MNT_GAMESCOM,
			MNT_TEST_01,
			MNT_TEST_02,
			MNT_ALPS_01,
			TRAIL_ALPS_01_RIGHT,
			TRAIL_ALPS_01_LEFT,
			LOCATIONS_ROCKIES,
			LOCATIONS_BLACKFOREST,
			LOCATION_ALPS,
			LOCATIONS_TEST_01,
			LOCATIONS_TEST_02,
			BIKEVALUES_SUSPENSION,
			BIKEVALUES_SPRINTING,
			BIKEVALUES_AGILITY,
			BIKEVALUES_STABILITY,
			BIKEVALUES_ACCELERATION,
			BIKEVALUES_GRIP,
			BIKEVALUES_VERSUS,
			BIKEPART_FRAME,
			BIKEPART_SUSPENSION,
			BIKEPART_WHEELS,
			BIKENAME_1,
			BIKENAME_2,
			BIKENAME_3,
			T1_ROUTE_01,
			T1_ROUTE_02,
			T1_ROUTE_03,
			T1_ROUTE_04,
			T1_ROUTE_05,
			T1_ROUTE_06,
			T2_ROUTE_01,
			T2_ROUTE_02,
			T2_ROUTE_03,
			T2_ROUTE_04,
			T2_ROUTE_05,
			/// <summary>
			/// Last member, value 257. It matches the last Rows.Add call, so Rows.Count is 258 once
			/// construction has finished.
			/// </summary>
			T2_ROUTE_06,
		}

		/// <summary>
		/// Holder for the single instance. The table is built the first time this class's field is
		/// read, not when LocalizationTable itself is first referenced for some other purpose.
		/// </summary>
		class NestedLocalizationTable
		{
			/// <summary>
			/// Set by a static field initializer, which the runtime runs once, before the field is
			/// first read. Every read of Instance therefore returns the same object, and the 258
			/// rows are built only once per run. Nothing here locks or rebuilds the table.
			/// </summary>
			static internal readonly LocalizationTable instance = new LocalizationTable();
		}

		/// <summary>
		/// Private, so only the nested holder can call it. It adds rows strictly in rowIds order.
		/// Each row takes six strings: the key; a "0"/"1" value that is "1" only on rows whose
		/// texts contain {0}; a "0"/"1" value that is "1" only on rows whose texts contain {a}; an
		/// empty string; the English text; and the German text.
		/// </summary>
		private LocalizationTable()
		{
			// Index 0. Both texts consist only of the {0} placeholder, so this row adds no words
			// of its own in either language.
			Rows.Add(new LocalizationTableRow("GENERIC_ICON_ONLY", "1", "0", string.Empty, "{0}", "{0}"));
			// Index 1, with content identical to index 0 under a different key. Two keys with
			// equal text still need two rows, because a lookup goes by position and not by text.
			Rows.Add(new LocalizationTableRow("GENERIC_ICON_ONLY_2", "1", "0", string.Empty, "{0}", "{0}"));
			// Index 2. From here through GENERIC_BUTTON_SELECT at index 9, each text starts with
			// {0}, then a space and the label, and the second argument is "1". Here the label is
			// OK in both languages.
			Rows.Add(new LocalizationTableRow("GENERIC_BUTTON_OK", "1", "0", string.Empty, "{0} OK", "{0} OK"));
			Rows.Add(new LocalizationTableRow("GENERIC_BUTTON_CANCEL", "1", "0", string.Empty, "{0} Cancel", "{0} Abbrechen"));
			Rows.Add(new LocalizationTableRow("GENERIC_BUTTON_BACK", "1", "0", string.Empty, "{0} Back", "{0} Zurück"));
			Rows.Add(new LocalizationTableRow("GENERIC_BUTTON_YES", "1", "0", string.Empty, "{0} Yes", "{0} Ja"));
			Rows.Add(new LocalizationTableRow("GENERIC_BUTTON_NO", "1", "0", string.Empty, "{0} No", "{0} Nein"));
			Rows.Add(new LocalizationTableRow("GENERIC_BUTTON_CONFIRM", "1", "0", string.Empty, "{0} Confirm", "{0} Bestätigen"));
			Rows.Add(new LocalizationTableRow("GENERIC_BUTTON_DISMISS", "1", "0", string.Empty, "{0} Dismiss", "{0} Verwerfen"));
			Rows.Add(new LocalizationTableRow("GENERIC_BUTTON_SELECT", "1", "0", string.Empty, "{0} Select", "{0} Auswählen"));
			// Index 10. Rows from here on carry "0" in both "0"/"1" positions and plain text with
			// no placeholder, up to GENERIC_PAGE_XOFY.
			Rows.Add(new LocalizationTableRow("GENERIC_PAUSE", "0", "0", string.Empty, "Pause", "Pause"));
			Rows.Add(new LocalizationTableRow("GENERIC_PLAYER", "0", "0", string.Empty, "Player", "Spieler"));
			Rows.Add(new LocalizationTableRow("GENERIC_RANK", "0", "0", string.Empty, "Rank", "Rang"));
			Rows.Add(new LocalizationTableRow("GENERIC_BESTTIME", "0", "0", string.Empty, "Best time", "Bestzeit"));
			Rows.Add(new LocalizationTableRow("GENERIC_TIME", "0", "0", string.Empty, "Time", "Zeit"));
			Rows.Add(new LocalizationTableRow("GENERIC_SCORE", "0", "0", string.Empty, "Score", "Punkte"));
			Rows.Add(new LocalizationTableRow("GENERIC_LEADERBOARD", "0", "0", string.Empty, "Leaderboard", "Bestenliste"));
			Rows.Add(new LocalizationTableRow("GENERIC_SECTION", "0", "0", string.Empty, "Section", "Abschnitt"));
			Rows.Add(new LocalizationTableRow("GENERIC_ROUTE", "0", "0", string.Empty, "Route", "Route"));
			Rows.Add(new LocalizationTableRow("GENERIC_PAGE", "0", "0", string.Empty, "Page", "Seite"));
			// Index 20. This row and PLAYSCREEN_RESET_DEMO are the only ones with "1" as the third
			// argument. Their texts use the named placeholders {a} and {b} rather than {0}. Both
			// languages here carry the same {a}/{b} pair: "Page {a}/{b}" and "Seite {a}/{b}".
			Rows.Add(new LocalizationTableRow("GENERIC_PAGE_XOFY", "0", "1", string.Empty, "Page {a}/{b}", "Seite {a}/{b}"));
			Rows.Add(new LocalizationTableRow("GENERIC_NAME", "0", "0", string.Empty, "Name", "Name"));
			Rows.Add(new LocalizationTableRow("GENERIC_EMAIL", "0", "0", string.Empty, "Email", "E-Mail"));
			Rows.Add(new LocalizationTableRow("GENERIC_SELECT", "0", "0", string.Empty, "Select", "Auswählen"));
			Rows.Add(new LocalizationTableRow("GENERIC_DAILY", "0", "0", string.Empty, "Daily", "Täglich"));
			Rows.Add(new LocalizationTableRow("GENERIC_MONTHLY", "0", "0", string.Empty, "Monthly", "Monatlich"));
			Rows.Add(new LocalizationTableRow("GENERIC_ALLTIME", "0", "0", string.Empty, "All-time", "Allzeit"));
			Rows.Add(new LocalizationTableRow("GENERIC_KMH", "0", "0", string.Empty, "km/h", "km/h"));
			Rows.Add(new LocalizationTableRow("GENERIC_MPH", "0", "0", string.Empty, "mph", "mph"));
			Rows.Add(new LocalizationTableRow("GENERIC_LOADING", "0", "0", string.Empty, "loading...", "lädt..."));
			Rows.Add(new LocalizationTableRow("GENERIC_MOUSE", "0", "0", string.Empty, "Mouse", "Maus"));
			Rows.Add(new LocalizationTableRow("GENERIC_GAMEPAD", "0", "0", string.Empty, "Gamepad", "Gamepad"));
			Rows.Add(new LocalizationTableRow("GENERIC_KEYBOARD", "0", "0", string.Empty, "Keyboard", "Tastatur"));
			Rows.Add(new LocalizationTableRow("GENERIC_METERS", "0", "0", string.Empty, "Meters", "Meter"));
			Rows.Add(new LocalizationTableRow("GENERIC_BIKE", "0", "0", string.Empty, "Bike", "Fahrrad"));
			// Index 35, matching rowIds.KEY_ENTER. The KEY_ rows that follow hold key names,
			// translated into German where the key has a German name.
			Rows.Add(new LocalizationTableRow("KEY_ENTER", "0", "0", string.Empty, "Enter", "Enter"));
			Rows.Add(new LocalizationTableRow("KEY_BACKSPACE", "0", "0", string.Empty, "Backspace", "Rücktaste"));
			Rows.Add(new LocalizationTableRow("KEY_RETURN", "0", "0", string.Empty, "Return", "Eingabe"));
			Rows.Add(new LocalizationTableRow("KEY_SPACE", "0", "0", string.Empty, "Space", "Leertaste"));
			Rows.Add(new LocalizationTableRow("KEY_LEFTALT", "0", "0", string.Empty, "Left Alt", "Alt Links"));
			Rows.Add(new LocalizationTableRow("KEY_RIGHTALT", "0", "0", string.Empty, "Right Alt", "Alt Rechts"));
			Rows.Add(new LocalizationTableRow("KEY_LEFTCTRL", "0", "0", string.Empty, "Left Ctrl", "Strg Links"));
			Rows.Add(new LocalizationTableRow("KEY_RIGHTCTRL", "0", "0", string.Empty, "Right Ctrl", "Strg Rechts"));
			Rows.Add(new LocalizationTableRow("KEY_LEFTCOMMAND", "0", "0", string.Empty, "Left Cmd", "Cmd Links"));
			Rows.Add(new LocalizationTableRow("KEY_RIGHTCOMMAND", "0", "0", string.Empty, "Right Cmd", "Cmd Rechts"));
			Rows.Add(new LocalizationTableRow("KEY_UPARROW", "0", "0", string.Empty, "Up Arrow", "Pfeil Hoch"));
			Rows.Add(new LocalizationTableRow("KEY_DOWNARROW", "0", "0", string.Empty, "Down Arrow", "Pfeil Runter"));
			Rows.Add(new LocalizationTableRow("KEY_LEFTARROW", "0", "0", string.Empty, "Left Arrow", "Pfeil Links"));
			Rows.Add(new LocalizationTableRow("KEY_RIGHTARROW", "0", "0", string.Empty, "Right Arrow", "Pfeil Rechts"));
			// Index 49. This row and MENU_LVL_HEADING differ in English but share the German text
			// "Levelauswahl". They remain separate rows reached by separate keys.
			Rows.Add(new LocalizationTableRow("MENU_LVL", "0", "0", string.Empty, "Level Selection", "Levelauswahl"));
			Rows.Add(new LocalizationTableRow("MENU_LVL_HEADING", "0", "0", string.Empty, "Select Level", "Levelauswahl"));
			Rows.Add(new LocalizationTableRow("MENU_RESTART", "0", "0", string.Empty, "Restart Level", "Level neu starten"));
			Rows.Add(new LocalizationTableRow("MENU_BIKE_CONF", "0", "0", string.Empty, "Bike Configuration", "Fahrrad Konfiguration"));
			Rows.Add(new LocalizationTableRow("MENU_BIKE_CONF_HEADING", "0", "0", string.Empty, "Configure Bike", "Fahrrad Konfiguration"));
			Rows.Add(new LocalizationTableRow("MENU_INPUT", "0", "0", string.Empty, "Input", "Eingabe"));
			Rows.Add(new LocalizationTableRow("MENU_INPUT_HEADING", "0", "0", string.Empty, "Input Mode Selection", "Eingabe Methode"));
			Rows.Add(new LocalizationTableRow("MENU_DEV", "0", "0", string.Empty, "Development Settings", "Entwicklungsoptionen"));
			Rows.Add(new LocalizationTableRow("MENU_DEV_HEADING", "0", "0", string.Empty, "Development / Debug Settings", "Entwicklungs / Debug Einstellungen"));
			Rows.Add(new LocalizationTableRow("MENU_DEV_RESET_HS", "0", "0", string.Empty, "Reset Highscores", "Highscores zurück setzen"));
			Rows.Add(new LocalizationTableRow("MENU_DEV_TOGGLE_VIEW", "0", "0", string.Empty, "Toggle Debug View", "Debug Ansicht Umschalten"));
			Rows.Add(new LocalizationTableRow("MENU_QUIT", "0", "0", string.Empty, "Quit", "Beenden"));
			Rows.Add(new LocalizationTableRow("MENU_SECTION", "0", "0", string.Empty, "Section", "Abschnitt"));
			Rows.Add(new LocalizationTableRow("MENU_ALL", "0", "0", string.Empty, "All", "All"));
			Rows.Add(new LocalizationTableRow("MENU_OPTIONS", "0", "0", string.Empty, "Options", "Optionen"));
			Rows.Add(new LocalizationTableRow("MENU_NAVIGATE", "0", "0", string.Empty, "Navigate", "Auswählen"));
			Rows.Add(new LocalizationTableRow("DIALOG_RESTART", "0", "0", string.Empty, "Restart?", "Neu starten?"));
			Rows.Add(new LocalizationTableRow("DIALOG_RESTART_CONFIRM", "0", "0", string.Empty, "Really restart track?", "Level wirklich neu starten?"));
			Rows.Add(new LocalizationTableRow("DIALOG_QUIT", "0", "0", string.Empty, "Quit?", "Beenden?"));
			Rows.Add(new LocalizationTableRow("DIALOG_QUIT_CONFIRM", "0", "0", string.Empty, "Really quit? Current progress will be lost.", "Wirklich beenden? Aktueller Fortschritt geht verloren."));
			// Index 69. {0} returns at the front of the text with "1" as the second argument. The
			// next row uses {a} instead, with "1" as the third argument.
			Rows.Add(new LocalizationTableRow("PLAYSCREEN_RESTART", "1", "0", string.Empty, "{0} Restart", "{0} Neustart"));
			Rows.Add(new LocalizationTableRow("PLAYSCREEN_RESET_DEMO", "0", "1", string.Empty, "Reset demo in {a}", "Demo neustarten in {a}"));
			Rows.Add(new LocalizationTableRow("PLAYSCREEN_RESTART_GAME", "1", "0", string.Empty, "{0} Restart game", "{0} Spiel neustarten"));
			Rows.Add(new LocalizationTableRow("PLAYSCREEN_HIGHSCORE", "1", "0", string.Empty, "{0} Leaderboards", "{0} Rangliste"));
			// {0} sits in the middle of the sentence in both languages. Each language's text alone
			// decides where the placeholder falls, so translations may move it.
			Rows.Add(new LocalizationTableRow("PLAYSCREEN_RESTARTAFTERCRASH", "1", "0", string.Empty, "Press {0} to restart", "Drücke {0} für Neustart"));
			Rows.Add(new LocalizationTableRow("PLAYSCREEN_SHOWRESULTS", "1", "0", string.Empty, "{0} Show Results", "{0} Ergebnis"));
			Rows.Add(new LocalizationTableRow("HIGHSCORE_HEADER", "0", "0", string.Empty, "Leaderboards", "Ranglisten"));
			// The second argument is "0" even though both texts contain {0}. The same combination
			// appears for BIKESELECTION_OPENSKINS, BIKESELECTION_PLAY, RESULTSSCREEN_SHOWRANK and
			// RESULTSSCREEN_SHOWTIME, so a {0} in the text does not by itself put "1" in that
			// position.
			Rows.Add(new LocalizationTableRow("HIGHSCORE_PLAYER_PROFILE", "0", "0", string.Empty, "{0} Open Player Profile", "{0} Spielerprofil öffnen"));
			Rows.Add(new LocalizationTableRow("HIGHSCORE_RESTART", "1", "0", string.Empty, "{0} Restart", "{0} Neustart"));
			Rows.Add(new LocalizationTableRow("HIGHSCORE_ENTER_NAME", "1", "0", string.Empty, "{0} Enter Name", "{0} Namen eintragen"));
			Rows.Add(new LocalizationTableRow("HIGHSCORE_ENTER_NAME_TITLE", "0", "0", string.Empty, "Enter your name", "Gib deinen Namen ein"));
			Rows.Add(new LocalizationTableRow("HIGHSCORE_ENTER_NAME_FIELD", "0", "0", string.Empty, "Name...", "Name..."));
			Rows.Add(new LocalizationTableRow("HIGHSCORE_ENTER_EMAIL_FIELD", "0", "0", string.Empty, "Email...", "E-Mail..."));
			// The \n in each literal is a C# escape, so the stored string holds a real line break.
			// The English and German texts break at the same point, after the opening exclamation.
			Rows.Add(new LocalizationTableRow("HIGHSCORE_CONNECTIONERROR", "0", "0", string.Empty, "Oh nooooo!\nAn error occurred while communicating with leaderboard server...", "Oh je! \nEin Fehler ist aufgetreten beim Versuch den Server zu erreichen!"));
			Rows.Add(new LocalizationTableRow("HIGHSCORE_YOUROVERALLRANK", "0", "0", string.Empty, "Your overall rank:", "Dein Gesamtrang:"));
			Rows.Add(new LocalizationTableRow("HIGHSCORE_KEYBOARD", "0", "0", string.Empty, "Please use the keyboard", "Bitte das Keyboard benutzen"));
			Rows.Add(new LocalizationTableRow("UPDATE_HEADER", "0", "0", string.Empty, "New Update available", "Neues Update verfügbar"));
			// The German text ends in a space that the English one lacks. Strings are stored
			// exactly as written, trailing whitespace included.
			Rows.Add(new LocalizationTableRow("UPDATE_TEXT", "0", "0", string.Empty, "Please download the new version from the Itch.io page", "Bitte die neue Version von der Itch.io page downloaden "));
			Rows.Add(new LocalizationTableRow("STARTMENU_HEADER", "0", "0", string.Empty, "Main Menu", "Hauptmenü"));
			Rows.Add(new LocalizationTableRow("STARTMENU_BUTTON_STARTGAME", "0", "0", string.Empty, "Start Game", "Spiel starten"));
			Rows.Add(new LocalizationTableRow("STARTMENU_BUTTON_CREDITS", "0", "0", string.Empty, "Credits", "Mitwirkende"));
			Rows.Add(new LocalizationTableRow("STARTMENU_BUTTON_QUITTODESKTOP", "0", "0", string.Empty, "Quit to Desktop", "Spiel beenden"));
			// Index 91, matching rowIds.PAUSEMENU_HEADER. Its German text is the same word as
			// GENERIC_PAUSE's, but it is reached only through this key.
			Rows.Add(new LocalizationTableRow("PAUSEMENU_HEADER", "0", "0", string.Empty, "Pause Menu", "Pause"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_BUTTON_CONTINUE", "0", "0", string.Empty, "Continue", "Spiel fortsetzen"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_BUTTON_RESTARTCHECKPOINT", "0", "0", string.Empty, "Restart from Checkpoint", "Starte vom Checkpoint"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_BUTTON_RESTARTRUN", "0", "0", string.Empty, "Restart Run", "Starte vom Anfang"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_BUTTON_QUITTOMENU", "0", "0", string.Empty, "Quit to Menu", "Zurück zum Menu"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_SELECTGAMEPADCONTROLS", "0", "0", string.Empty, "Select Gamepad Controls", "Wähle Gamepad Steuerung"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_SCREENBASEDCONTROLS", "0", "0", string.Empty, "Screenbased Controls", "Relativ zum Bildschirm"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_LEFTRIGHTCONTROLS", "0", "0", string.Empty, "Left/Right Controls", "Relativ zum Fahrer"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_SCREENBASEDEXPLANATION", "0", "0", string.Empty, "Press the stick in the direction you want to go", "Drück den Analogstick in die Richtung, in die Du fahren möchtest"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_LEFTRIGHTEXPLANATION", "0", "0", string.Empty, "Press the stick left or right based on the riders point of view", "Bewege den Analogstick nach rechts oder links aus der Perspektive des Fahrers"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_SELECTKEYBOARDCONTROLS", "0", "0", string.Empty, "Select Keyboard/Mouse Controls", "Wähle Tastatur/Maus Steuerung"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_MOUSEANDKEYBOARD", "0", "0", string.Empty, "Mouse and Keyboard", "Maus und Tastatur"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_MOUSEORKEYBOARD", "0", "0", string.Empty, "Mouse or Keyboard", "Maus oder Tastatur"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_MOUSEEXPLANATION", "0", "0", string.Empty, "Steer with the mouse and accelerate or brake by moving the mouse pointer closer/nearer to the rider.", "Steuere mit der Maus und beschleunige oder bremse indem Du die Maus näher oder weiter weg zum Fahrer bewegst"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_KEYBOARDEXPLANATION", "0", "0", string.Empty, "Steer, brake or accelerate with the keyboard.", "Steuere, bremse oder beschleunige mit der Tastatur"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_MOUSEKEYBOARDEXPLANATION", "0", "0", string.Empty, "Steer with the mouse and accelerate and brake with the keyboard", "Steuere mit der Maus und beschleunige oder bremse mit dem Keyboard"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_MOUSEERROR", "0", "0", string.Empty, "No Mouse found!", "Keine Maus gefunden!"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_KEYBOARDERROR", "0", "0", string.Empty, "No Keyboard found!", "Keine Tastatur gefunden!"));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_GAMEPADERROR", "0", "0", string.Empty, "No Gamepad found!", "Kein Controller gefunden!"));
			// Like the two warnings after it, the German text here ends with a trailing space,
			// kept as part of the stored string.
			Rows.Add(new LocalizationTableRow("PAUSEMENU_QUITTODESKTOPWARNING", "0", "0", string.Empty, "Do you really want to quit to desktop? All unsaved progress and times will be lost.", "Möchtest Du wirklich zum Desktop zurückkehren? Alle nicht gespeicherten Zeiten und Fortschritte werden gelöscht. "));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_QUITTOMENUWARNING", "0", "0", string.Empty, "Do you really want to quit to menu? All unsaved progress and times will be lost.", "Möchtest Du wirklich zum Menu zurückkehren? Alle nicht gespeicherten Zeiten und Fortschritte werden gelöscht. "));
			Rows.Add(new LocalizationTableRow("PAUSEMENU_RESTARTRUNWARNING", "0", "0", string.Empty, "Do you really want to restart the run? All unsaved progress and times will be lost.", "Möchtest Du wirklich von vorne starten? Alle nicht gespeicherten Zeiten und Fortschritte werden gelöscht. "));
			Rows.Add(new LocalizationTableRow("GAMEMENU_HEADER_MOUNTAINS", "0", "0", string.Empty, "Mountains", "Berge"));
			Rows.Add(new LocalizationTableRow("GAMEMENU_HEADER_BIKE", "0", "0", string.Empty, "Bike", "Bike"));
			Rows.Add(new LocalizationTableRow("GAMEMENU_HEADER_RIDER", "0", "0", string.Empty, "Rider", "Rider"));
			Rows.Add(new LocalizationTableRow("GAMEMENU_HEADER_MODESELECTION", "0", "0", string.Empty, "Routes", "Strecken"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_FREERIDE", "0", "0", string.Empty, "Free Ride", "Freie Fahrt"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_TIMETRIAL", "0", "0", string.Empty, "Time Trial", "Zeitfahren"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_CHALLENGE", "0", "0", string.Empty, "Challenge", "Herausforderung"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_TIMETRIALHARD", "0", "0", string.Empty, "Time Trial Hard", "Zeitfahren Schwer"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_VALLEYREACHED", "0", "0", string.Empty, "Valley Reached", "Tal erreicht"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_FLOWERSFOUND", "0", "0", string.Empty, "Flowers Found", "Blumen gefunden"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_SECRETSFOUND", "0", "0", string.Empty, "Secrets Found", "Secrets found"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_NO", "0", "0", string.Empty, "No", "Nein"));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_YES", "0", "0", string.Empty, "Yes", "Ja"));
			// The German explanation ends with a space and the English one does not. The next row
			// reverses this, with the trailing space on the English text.
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_FREERIDE_EXPLANATION", "0", "0", string.Empty, "Just take your time, enjoy the nature and find your way down the valley.", "Lass dir Zeit, genieß die Natur und finde deinen Weg ins Tal. "));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_TIMETRIAL_EXPLANATION", "0", "0", string.Empty, "Time is of the essense. Try to make it down the mountain as fast as possible. ", "Die Zeit drängt. Versuche so schnell wie möglich ins Ziel zu kommen."));
			Rows.Add(new LocalizationTableRow("MODESELECTION_MODE_TIMETRIALHARD_EXPLANATION", "0", "0", string.Empty, "Go for the best-time but be careful - crashes add to your time. ", "Beeil dich aber sei vorsichtig. Stürze zählen zu deiner Gesamtzeit dazu. "));
			Rows.Add(new LocalizationTableRow("ROUTESELECTION_CHANGE", "0", "0", string.Empty, "Change Mountain", "Berg wechseln"));
			Rows.Add(new LocalizationTableRow("BIKESELECTION_CHANGE", "0", "0", string.Empty, "Change Bike", "Bike wechseln"));
			Rows.Add(new LocalizationTableRow("BIKESELECTION_OPENSKINS", "0", "0", string.Empty, "{0} Change Paint Job", "{0} Lackierung ändern"));
			Rows.Add(new LocalizationTableRow("BIKESELECTION_PLAY", "0", "0", string.Empty, "{0} Play", "{0} Start"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_HEADER", "0", "0", string.Empty, "Results", "Ergebnis"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_TOTAL", "0", "0", string.Empty, "Total", "Total"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_SHOWRANK", "0", "0", string.Empty, "{0} Show Rank", "{0} Ränge"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_SHOWTIME", "0", "0", string.Empty, "{0} Show Time", "{0} Zeiten"));
			// Both texts start with a line break, so the stored label begins with an empty first
			// line in either language.
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_CRASHES", "0", "0", string.Empty, "\nCrashes", "\nUnfälle"));
			// The line break splits the label over two lines. The German text splits its long
			// compound word with a hyphen at the break, while the English text breaks between two
			// words.
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_AVERAGESPEED", "0", "0", string.Empty, "Average\nSpeed", "Durchschnitts-\ngeschwindigkeit"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_TOPSPEED", "0", "0", string.Empty, "Top\nSpeed", "Höchst-\ngeschwindigkeit"));
			// Identical in both languages. The % sign is an ordinary character in the stored text.
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_TOP50", "0", "0", string.Empty, "Top 50%", "Top 50%"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_TOP30", "0", "0", string.Empty, "Top 30%", "Top 30%"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_TOP25", "0", "0", string.Empty, "Top 25%", "Top 25%"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_TOP10", "0", "0", string.Empty, "Top 10%", "Top 10%"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_TOP5", "0", "0", string.Empty, "Top 5%", "Top 5%"));
			Rows.Add(new LocalizationTableRow("RESULTSSCREEN_CONTINUE", "1", "0", string.Empty, "{0} Continue", "{0} Weiter"));
			// Index 146, matching rowIds.OPTIONS_HEADER. The options rows continue unbroken
			// through OPTIONS_APPLY at index 214.
			Rows.Add(new LocalizationTableRow("OPTIONS_HEADER", "0", "0", string.Empty, "Options", "Optionen"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CATEGORY_GAME", "0", "0", string.Empty, "Game", "Spiel"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CATEGORY_GRAPHICS", "0", "0", string.Empty, "Graphics", "Grafik"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CATEGORY_AUDIO", "0", "0", string.Empty, "Audio", "Audio"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CATEGORY_INPUT", "0", "0", string.Empty, "Controls", "Steuerung"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CATEGORY_UI", "0", "0", string.Empty, "User Interface", "Benutzeroberfläche"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CATEGORY_DISPLAY", "0", "0", string.Empty, "Display", "Anzeige"));
			Rows.Add(new LocalizationTableRow("OPTIONS_BUTTON_RESTOREDEFAULTS", "0", "0", string.Empty, "Restore Defaults", "Voreinstellung wiederherstellen"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_RESOLUTION", "0", "0", string.Empty, "Resolution", "Auflösung"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_DISPLAYMODE", "0", "0", string.Empty, "Display Mode", "Anzeigemodus"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_FULLSCREEN", "0", "0", string.Empty, "Fullscreen", "Vollbild"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_WINDOWED", "0", "0", string.Empty, "Windowed", "Im Fenster"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_BRIGHTNESS", "0", "0", string.Empty, "Brightness", "Helligkeit"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_CONTRAST", "0", "0", string.Empty, "Contrast", "Kontrast"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_VSYNC", "0", "0", string.Empty, "VSYNC", "VSYNC"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_REFRESHRATE", "0", "0", string.Empty, "Refresh Rate", "Bildwiederholrate"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_60FPS", "0", "0", string.Empty, "60 FPS", "60 FPS"));
			Rows.Add(new LocalizationTableRow("OPTIONS_DISPLAY_30FPS", "0", "0", string.Empty, "30 FPS", "30 FPS"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_PRESET", "0", "0", string.Empty, "Preset", "Voreinstellung"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_SHADOWQUALITY", "0", "0", string.Empty, "Shadow Quality", "Schattenqualität"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_PARTICLES", "0", "0", string.Empty, "Particle Quality", "Partikelqualität"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_ANISOTROPIC", "0", "0", string.Empty, "Anisotropic Filtering", "Anisotropisches Filtern"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_SSAO", "0", "0", string.Empty, "SSAO", "SSAO"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_DOF", "0", "0", string.Empty, "Depth of Field", "Tiefenunschärfe"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_ANTIALIASING", "0", "0", string.Empty, "Antialiasing", "Kantenglättung"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_WATER", "0", "0", string.Empty, "Water Quality", "Wasserqualität"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GRAPHICS_TERRAIN", "0", "0", string.Empty, "Terrain Quality", "Terrainqualität"));
			Rows.Add(new LocalizationTableRow("OPTIONS_AUDIO_MASTER", "0", "0", string.Empty, "Overall Volume", "Gesamtlautstärke"));
			Rows.Add(new LocalizationTableRow("OPTIONS_AUDIO_SFX", "0", "0", string.Empty, "Effects", "Effekte"));
			Rows.Add(new LocalizationTableRow("OPTIONS_AUDIO_MUSIC", "0", "0", string.Empty, "Music", "Musik"));
			Rows.Add(new LocalizationTableRow("OPTIONS_AUDIO_UI", "0", "0", string.Empty, "Interface", "Benutzeroberfläche"));
			Rows.Add(new LocalizationTableRow("OPTIONS_AUDIO_CHANNELS", "0", "0", string.Empty, "Stereo Sound", "Raumklang"));
			Rows.Add(new LocalizationTableRow("OPTIONS_AUDIO_STEREO", "0", "0", string.Empty, "Stereo", "Stereo"));
			Rows.Add(new LocalizationTableRow("OPTIONS_AUDIO_51", "0", "0", string.Empty, "5.1", "5.1"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_BLOOD", "0", "0", string.Empty, "Blood", "Blut"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_UIPOSITION", "0", "0", string.Empty, "UI Position", "Interface-Position"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_UIPOSITION_TOPLEFT", "0", "0", string.Empty, "Top Left", "Obenlinks"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_UIPOSITION_BOTTOMLEFT", "0", "0", string.Empty, "Bottom Left", "Untenlinks"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_UIPOSITION_TOPRIGHT", "0", "0", string.Empty, "Top Right", "Obenrechts"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_UIPOSITION_BOTTOMRIGHT", "0", "0", string.Empty, "Bottom Right", "Untenrechts"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_DIRECTIONARROW", "0", "0", string.Empty, "Direction Arrow", "Richtungsanzeige"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_MEASUREMENT", "0", "0", string.Empty, "Measurement Units", "Maßeinheit"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_MEASUREMENT_METRIC", "0", "0", string.Empty, "Metric", "Metrisch"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_MEASUREMENT_IMPERIAL", "0", "0", string.Empty, "Imperial", "Imperial"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_MEASUREMENT_US", "0", "0", string.Empty, "United States", "United States"));
			Rows.Add(new LocalizationTableRow("OPTIONS_GAME_LANGUAGE", "0", "0", string.Empty, "Language", "Sprache"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_STEERINGMODE", "0", "0", string.Empty, "Steering Mode", "Steuerungsmodus"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_VIBRATION", "0", "0", string.Empty, "Vibration", "Vibration"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_GAMEPAD", "0", "0", string.Empty, "Gamepad", "Gamepad"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_MOUSE", "0", "0", string.Empty, "Mouse", "Maus"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_KEYBOARD", "0", "0", string.Empty, "Keyboard", "Tastatur"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_GAMEPAD_SCREENBASED", "0", "0", string.Empty, "Screen Based", "Bildschrim Basiert"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_GAMEPAD_LEFTRIGHT", "0", "0", string.Empty, "Left / Right", "Links / Rechts"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_GAMEPAD_LEFTRIGHT_INVERTED", "0", "0", string.Empty, "Left / Right Inverted", "Links / Rechts Invertiert"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_KEYBOARD_DEFAULT", "0", "0", string.Empty, "Default", "Standard"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_KEYBOARD_INVERTED", "0", "0", string.Empty, "Inverted", "Invertiert"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_KEYBOARD_SPEED_ONLY", "0", "0", string.Empty, "Speed Only", "Nur Geschwindigkeit"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_MOUSE_DISTANCE", "0", "0", string.Empty, "Distance Based", "Distanz Basiert"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_MOUSE_BUTTONBASED", "0", "0", string.Empty, "Button Based", "Maustasten Basiert"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_MOUSE_DIRECTION_ONLY", "0", "0", string.Empty, "Steering Only", "Nur Lenken"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CONTROLS_INVERT", "0", "0", string.Empty, "Invert Left/Right", "Rechts/Links Invertieren"));
			Rows.Add(new LocalizationTableRow("OPTIONS_ON", "0", "0", string.Empty, "On", "An"));
			Rows.Add(new LocalizationTableRow("OPTIONS_OFF", "0", "0", string.Empty, "Off", "Aus"));
			Rows.Add(new LocalizationTableRow("OPTIONS_LOWEST", "0", "0", string.Empty, "Lowest", "Niedrigst"));
			Rows.Add(new LocalizationTableRow("OPTIONS_LOW", "0", "0", string.Empty, "Low", "Niedrig"));
			Rows.Add(new LocalizationTableRow("OPTIONS_MEDIUM", "0", "0", string.Empty, "Medium", "Mittel"));
			Rows.Add(new LocalizationTableRow("OPTIONS_HIGH", "0", "0", string.Empty, "High", "Hoch"));
			Rows.Add(new LocalizationTableRow("OPTIONS_ULTRA", "0", "0", string.Empty, "Ultra", "Ultra"));
			Rows.Add(new LocalizationTableRow("OPTIONS_CUSTOM", "0", "0", string.Empty, "Custom", "Benutzerdefiniert"));
			// Index 214. The last row in the OPTIONS_ block, and the only one there with "1" as
			// the second argument, which fits its leading {0}.
			Rows.Add(new LocalizationTableRow("OPTIONS_APPLY", "1", "0", string.Empty, "{0} Apply Changes", "{0} Änderungen anwenden"));
			Rows.Add(new LocalizationTableRow("SPLASHSCREEN_SELECTCONTROLS", "0", "0", string.Empty, "Select Controls", "Steuerung wählen"));
			Rows.Add(new LocalizationTableRow("SPLASHSCREEN_EXPLANATION", "0", "0", string.Empty, "You can switch the device at any time", "Du kannst Dich jederzeit umentscheiden"));
			Rows.Add(new LocalizationTableRow("SPLASHSCREEN_RECOMMENDED", "0", "0", string.Empty, "Recommended", "Empfohlen"));
			Rows.Add(new LocalizationTableRow("SPLASHSCREEN_PRESSCONTINUE", "1", "0", string.Empty, "Press {0} to continue", "Drücke {0} um fortzufahren"));
			// Index 220. This row and MNT_GAMESCOM hold the same text in both languages. Equal
			// text does not merge rows, because each key still indexes its own position.
			Rows.Add(new LocalizationTableRow("MNT_SHOWCASE", "0", "0", string.Empty, "Showcase Mountain", "Showcase Mountain"));
			Rows.Add(new LocalizationTableRow("MNT_QUOVADIS", "0", "0", string.Empty, "Testing Peaks", "Testing Peaks"));
			Rows.Add(new LocalizationTableRow("MNT_GAMESCOM", "0", "0", string.Empty, "Showcase Mountain", "Showcase Mountain"));
			// The stored text repeats a key-like string and is the same in both languages, so
			// switching language does not change what this row holds.
			Rows.Add(new LocalizationTableRow("MNT_TEST_01", "0", "0", string.Empty, "TEST_01", "TEST_01"));
			Rows.Add(new LocalizationTableRow("MNT_TEST_02", "0", "0", string.Empty, "TEST_02", "TEST_02"));
			Rows.Add(new LocalizationTableRow("MNT_ALPS_01", "0", "0", string.Empty, "ALPS_01", "ALPS_01"));
			Rows.Add(new LocalizationTableRow("TRAIL_ALPS_01_RIGHT", "0", "0", string.Empty, "TRAIL_01", "TRAIL_01"));
			Rows.Add(new LocalizationTableRow("TRAIL_ALPS_01_LEFT", "0", "0", string.Empty, "TRAIL_02", "TRAIL_02"));
			Rows.Add(new LocalizationTableRow("LOCATIONS_ROCKIES", "0", "0", string.Empty, "Canadian Rockies", "Canadian Rockies"));
			Rows.Add(new LocalizationTableRow("LOCATIONS_BLACKFOREST", "0", "0", string.Empty, "Black Forest", "Schwarzwald"));
			Rows.Add(new LocalizationTableRow("LOCATION_ALPS", "0", "0", string.Empty, "Alps", "Alpen"));
			Rows.Add(new LocalizationTableRow("LOCATIONS_TEST_01", "0", "0", string.Empty, "Somewhere", "Irgendwo"));
			Rows.Add(new LocalizationTableRow("LOCATIONS_TEST_02", "0", "0", string.Empty, "Somewhere Else", "Irgendwo anders"));
			Rows.Add(new LocalizationTableRow("BIKEVALUES_SUSPENSION", "0", "0", string.Empty, "Shock Absorption", "Stoßdämpfung"));
			Rows.Add(new LocalizationTableRow("BIKEVALUES_SPRINTING", "0", "0", string.Empty, "Sprinting", "Sprinten"));
			Rows.Add(new LocalizationTableRow("BIKEVALUES_AGILITY", "0", "0", string.Empty, "Agility", "Beweglichkeit"));
			Rows.Add(new LocalizationTableRow("BIKEVALUES_STABILITY", "0", "0", string.Empty, "Stability", "Stabilität"));
			Rows.Add(new LocalizationTableRow("BIKEVALUES_ACCELERATION", "0", "0", string.Empty, "Acceleration", "Beschleunigung"));
			Rows.Add(new LocalizationTableRow("BIKEVALUES_GRIP", "0", "0", string.Empty, "Grip", "Haftung"));
			// The English text ends in a space and the German one does not, so the two strings
			// differ in length by one character.
			Rows.Add(new LocalizationTableRow("BIKEVALUES_VERSUS", "0", "0", string.Empty, "vs. ", "vs."));
			Rows.Add(new LocalizationTableRow("BIKEPART_FRAME", "0", "0", string.Empty, "Frame", "Rahmen"));
			Rows.Add(new LocalizationTableRow("BIKEPART_SUSPENSION", "0", "0", string.Empty, "Suspension", "Federung"));
			Rows.Add(new LocalizationTableRow("BIKEPART_WHEELS", "0", "0", string.Empty, "Wheels", "Reifen"));
			Rows.Add(new LocalizationTableRow("BIKENAME_1", "0", "0", string.Empty, "Test Bike 1", "Test Bike 1"));
			Rows.Add(new LocalizationTableRow("BIKENAME_2", "0", "0", string.Empty, "Test Bike 2", "Test Bike 2"));
			Rows.Add(new LocalizationTableRow("BIKENAME_3", "0", "0", string.Empty, "Test Bike 3", "Test Bike 3"));
			// Index 246. The T1_ and T2_ route rows store the same string in both languages, each
			// close to its own key.
			Rows.Add(new LocalizationTableRow("T1_ROUTE_01", "0", "0", string.Empty, "T1_Route_01", "T1_Route_01"));
			Rows.Add(new LocalizationTableRow("T1_ROUTE_02", "0", "0", string.Empty, "T1_Route_02", "T1_Route_02"));
			Rows.Add(new LocalizationTableRow("T1_ROUTE_03", "0", "0", string.Empty, "T1_Route_03", "T1_Route_03"));
			Rows.Add(new LocalizationTableRow("T1_ROUTE_04", "0", "0", string.Empty, "T1_Route_04", "T1_Route_04"));
			Rows.Add(new LocalizationTableRow("T1_ROUTE_05", "0", "0", string.Empty, "T1_Route_05", "T1_Route_05"));
			Rows.Add(new LocalizationTableRow("T1_ROUTE_06", "0", "0", string.Empty, "T1_Route_06", "T1_Route_06"));
			Rows.Add(new LocalizationTableRow("T2_ROUTE_01", "0", "0", string.Empty, "T2_Route_01", "T2_Route_01"));
			Rows.Add(new LocalizationTableRow("T2_ROUTE_02", "0", "0", string.Empty, "T2_Route_02", "T2_Route_02"));
			Rows.Add(new LocalizationTableRow("T2_ROUTE_03", "0", "0", string.Empty, "T2_Route_03", "T2_Route_03"));
			Rows.Add(new LocalizationTableRow("T2_ROUTE_04", "0", "0", string.Empty, "T2_Route_04", "T2_Route_04"));
			Rows.Add(new LocalizationTableRow("T2_ROUTE_05", "0", "0", string.Empty, "T2_Route_05", "T2_Route_05"));
			// Index 257, the last row, matching the final rowIds member. Rows.Count is 258 when
			// the constructor returns.
			Rows.Add(new LocalizationTableRow("T2_ROUTE_06", "0", "0", string.Empty, "T2_Route_06", "T2_Route_06"));
		}

		/// <summary>
		/// The only way outside code can reach the table. Each call returns the same object, and
		/// the first call builds all rows.
		/// </summary>
		public static LocalizationTable Instance
		{
			get { return NestedLocalizationTable.instance; }
		}

		/// <summary>
		/// Looks up a row by key name and returns it as IGoogle2uRow. The name is parsed into a
		/// rowIds value, and that value is used as the index into Rows. On a rejected name it logs
		/// an error and returns null rather than throwing.
		/// </summary>
		public IGoogle2uRow GetGenRow (string in_RowString)
		{
			// Stays null unless the indexing below succeeds, so null is what a caller gets for
			// every input the catch handles. Callers must check for it.
			IGoogle2uRow returnRow = null;
			try 
			{
				// Enum.Parse matches names case-sensitively: "GENERIC_BUTTON_OK" gives value 2 and
				// returns Rows[2], while "generic_button_ok" throws. It also accepts a string of
				// digits, so "2" returns the same row. A number with no member, such as "9999",
				// parses without error and then fails when indexing Rows.
				returnRow = Rows[(int) Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException) 
			{
				// Reached for unknown or empty names. It is also reached for null, because
				// ArgumentNullException derives from ArgumentException, and for a digit string
				// past the end of Rows, because ArgumentOutOfRangeException derives from
				// ArgumentException as well. Each of these cases logs this same message. A null
				// name logs only the text that follows it.
				Debug.LogError (in_RowString + " is not a member of the rowIds enumeration.");
			}
			// Either the row at the parsed index or null. The same key always yields the same row
			// object, since the list is built once.
			return returnRow;
		}

		/// <summary>
		/// Skips parsing and uses the enum value directly as the index, so it avoids string
		/// handling when the key is known at compile time. For a given member it returns the same
		/// object that GetGenRow(string) returns for that member's name.
		/// </summary>
		public IGoogle2uRow GetGenRow (rowIds in_RowID)
		{
			IGoogle2uRow returnRow = null;
			try 
			{
				// Every declared member maps to an index from 0 to 257, which lies inside Rows as
				// the constructor leaves it. A value cast from an arbitrary integer is not checked
				// against the enum before indexing.
				returnRow = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException e) 
			{
				Debug.LogError (in_RowID + " not found: " + e.Message);
			}
			// The row for the member, typed through the interface. The GetRow overload below
			// returns the same object with its concrete type.
			return returnRow;
		}

		/// <summary>
		/// Same lookup as GetGenRow(rowIds), but typed as LocalizationTableRow, so callers get the
		/// concrete row without a cast. For example, rowIds.GENERIC_BUTTON_CANCEL has value 3 and
		/// returns the row holding "{0} Cancel" and "{0} Abbrechen".
		/// </summary>
		public LocalizationTableRow GetRow (rowIds in_RowID)
		{
			LocalizationTableRow returnRow = null;
			try 
			{
				// The enum value is the list position: a member at position n in rowIds reads the
				// n-th row added by the constructor, counting from 0.
				returnRow = Rows[(int)in_RowID];
			}
			catch (KeyNotFoundException e) 
			{
				Debug.LogError (in_RowID + " not found: " + e.Message);
			}
			// Null only if the indexing above did not assign a row.
			return returnRow;
		}

		/// <summary>
		/// String counterpart of GetRow(rowIds), with the same parsing and failure behaviour as
		/// GetGenRow(string). Unknown, empty or null names are logged and give null, and matching
		/// is case-sensitive.
		/// </summary>
		public LocalizationTableRow GetRow (string in_RowString)
		{
			LocalizationTableRow returnRow = null;
			try 
			{
				// For example, "OPTIONS_ON" parses to 207, and Rows[207] is the row holding "On"
				// and "An". A digit string like "207" returns the same row.
				returnRow = Rows[(int) Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException) 
			{
				// The message is the same as in GetGenRow(string), so the log line alone does not
				// show which of the two string lookups failed.
				Debug.LogError (in_RowString + " is not a member of the rowIds enumeration.");
			}
			// The concrete row, or null when the name could not be turned into a valid index.
			return returnRow;
		}
	}
}
