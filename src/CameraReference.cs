using Pelnevia.Downhill.Cameras.Modifier;
using UnityEngine;

/// <summary>
/// The gameplay camera as the HUD and the track objects see it (ScreenManager2.PlayCamera).
/// Implemented by CameraController.
/// </summary>
public interface CameraReference
{
	/// <summary>
	/// The rendering camera component.
	/// </summary>
	Camera TargetCamera { get; }

	/// <summary>
	/// Places the camera on its targets at once.
	/// </summary>
	void OnReset();

	void AddTarget(IVehicleBodyState target);

	void RemoveTarget(IVehicleBodyState target);

	/// <summary>
	/// Blends the camera limits to the given parameters over the duration in seconds.
	/// </summary>
	void ApplyModifier(CameraModifierParameters parameters, float duration);

	/// <summary>
	/// Blends the camera toward a replacement camera transform, up to the given weight.
	/// </summary>
	void ApplyTransformModifier(Transform target, float weight, float duration);

	/// <summary>
	/// Blends the channels flagged in the BlendFlags mask back to their defaults.
	/// </summary>
	void SetBlend(float duration, int priority);

	/// <summary>
	/// Sets the heading of the camera around its targets, in degrees.
	/// </summary>
	void SetSmoothing(float value);
}
