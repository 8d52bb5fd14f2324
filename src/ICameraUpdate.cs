using UnityEngine;

/// <summary>
/// The active camera rig (ScreenManager2.ActiveCameraRig): the menu rig or the gameplay camera.
/// </summary>
public interface ICameraUpdate
{
	Transform TargetTransform { get; }

	/// <summary>
	/// The rendering camera component of the rig.
	/// </summary>
	Camera TargetCamera { get; }
}
