/*
 * Camera control contract: zoom, a float callback subscription, tracking vehicle bodies, spline
 * tracker listeners, timed modifiers, shakes, reset and freezing.
 */
using System;
using UnityEngine;
using Pelnevia.Downhill.Cameras.Modifier;

public interface ICameraController
{
	float Zoom { get; set; }

	void Subscribe(Action<float> callback);

	void Track(IVehicleBodyState target);

	void Untrack(IVehicleBodyState target);

	void AddListener(SplineTracker tracker);

	void RemoveListener(SplineTracker tracker);

	void ApplyModifier(CameraModifierParameters parameters, float duration);

	void ApplyTransformModifier(Transform target, float distance, float duration);

	void Shake(float duration, int count);

	void ResetState();

	void Freeze();

	void Unfreeze();
}
