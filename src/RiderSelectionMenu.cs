/*
 * Adds no members, so it behaves exactly as GameMenuSection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RiderSelectionMenu : GameMenuSection
{

}
