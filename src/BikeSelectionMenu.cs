/*
 * Declares a menu section that adds nothing to the GameMenuSection it derives from.
 */
using UnityEngine;
using Pelnevia.Downhill.UI;
using Pelnevia.Downhill.UI.Screens;
using Pelnevia.Framework.EventSystem;
using UnityEngine.UI;
using Pelnevia.Downhill;
using EventType_ScreenState = Pelnevia.Framework.EventSystem.EventType_ScreenState;

public class BikeSelectionMenu : GameMenuSection {
}
