/*
 * A camera modifier's parameters and its influence at a world position.
 */
using Pelnevia.Downhill.Cameras.Modifier;
using UnityEngine;

public interface ICameraModifier
{
	float EvaluateInfluence(Vector3 position);

	CameraModifierParameters Parameters { get; }
}
