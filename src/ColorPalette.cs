/*
 * Shared game colors as 0–1 RGBA values, held in writable statics so an assignment changes them
 * for every user; AccentGreen, HighlightGreen and LimeGreen hold identical values.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store all colors used in the game.
/// </summary>
public static class ColorPalette
{
    public static Color White = new Color(1f, 1f, 1f, 1f); //#ffffff
    public static Color AccentGreen = new Color(0.561f, 0.737f, 0.063f, 1f); //#8fbc10
    public static Color HighlightGreen = new Color(0.561f, 0.737f, 0.063f, 1f); //#8fbc10
    public static Color Green = new Color(0, 0.8f, 0, 1f);
    public static Color TranslucentWhite = new Color(1f, 1f, 1f, 0.25f); //#ffffff
    public static Color LimeGreen = new Color(0.561f, 0.737f, 0.063f, 1f); //#8fbc10
    public static Color LightGreen = new Color(0.612f, 0.914f, 0.314f, 1f);
    public static Color Red = new Color(0.686f, 0f, 0f, 1f);
    /// <summary>
    /// new ColorBlock() is the zeroed struct, with clear colors and a zero multiplier, not
    /// ColorBlock.defaultColorBlock.
    /// </summary>
    public static ColorBlock ButtonColors = new ColorBlock();
}
