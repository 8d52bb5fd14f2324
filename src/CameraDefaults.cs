using UnityEngine;

/// <summary>
/// Shared colours of the camera, HUD and debug drawing.
/// </summary>
public static class CameraDefaults
{
	/// <summary>
	/// A shown image: full colour, opaque.
	/// </summary>
	public static readonly Color VisibleColor = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// A hidden image: fully transparent.
	/// </summary>
	public static readonly Color HiddenColor = new Color(0f, 0f, 0f, 0f);

	/// <summary>
	/// Gizmo colour of camera modifier zones; the drawing code sets its own alpha.
	/// </summary>
	public static readonly Color ModifierGizmoColor = new Color(0.2f, 0.6f, 1f, 1f);

	/// <summary>
	/// Untinted leaderboard row.
	/// </summary>
	public static readonly Color LeaderboardDefaultColor = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// Clear colour of the cloud shadow render texture.
	/// </summary>
	public static readonly Color CloudShadowClearColor = new Color(0f, 0f, 0f, 0f);

	/// <summary>
	/// Empty colour sum, the start of a weighted colour blend.
	/// </summary>
	public static readonly Color EmptyColorSum = new Color(0f, 0f, 0f, 0f);
}
