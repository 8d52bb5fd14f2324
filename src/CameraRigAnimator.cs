/*
 * Moves a camera rig and its first child, the pivot, through tweened sways. Each Play method
 * restarts tweens on depth, height, side offset, pitch and focus, and their setters rebuild the
 * pivot's position and rotation and the rig's height above its starting position. Setup records
 * that starting position, zeroes every offset and starts the intro depth sway, whose end raises
 * IntroFinished.
 */
using UnityEngine;

public class CameraRigAnimator : DepthOfFieldController, ICameraSway, ICameraUpdate
{
	private const float FarFocusDistance = 13f;

	private const float NearFocusDistance = 5.6f;

	private const float QuickSwayDepth = 6f;

	private const float FullSwayFocusDistance = 3.4f;

	private const float IntroStartDepth = -30f;

	private const float FullSwayDepth = 1.7f;

	private const float SideSwayOffset = 25f;

	private const float FullSwayHeight = 12f;

	private float horizontalOffset;

	private float heightOffset;

	private float depthOffset;

	private float pitch;

	private float focusOffset;

	private Vector3 initialLocalPosition;

	private Transform pivot;

	private Tween depthTween;

	private Tween focusTween;

	private Tween horizontalTween;

	private Tween heightTween;

	private Tween pitchTween;

	protected override void SetupDepthOfField()
	{
		initialLocalPosition = base.transform.localPosition;
		pivot = base.transform.GetChild(0);
		// Each level load runs the focus offset reset again.
		EventBus.AddListener(GameEvent.LevelLoaded, ResetFocusOffset);
		ResetFocusOffset();
		SetHorizontalOffset(0f);
		SetDepthOffset(0f);
		SetHeightOffset(0f);
		SetPitch(0f);
		SetFocusDistance(NearFocusDistance);
		// Each show of the menu rig plays its intro sway.
		PlayDepthSway();
	}

	public void SwayHorizontal(int direction, bool animate)
	{
		// The side offset is the sway direction scaled by the side sway offset; a direction of 0
		// recenters sideways.
		float sideOffset = direction * SideSwayOffset;
		// For example, direction -1 gives -25, and animate false makes the duration 0.
		horizontalTween = TweenFactory.Restart(horizontalTween, horizontalOffset, sideOffset, animate ? 0.75f : 0f, SetHorizontalOffset, EaseCurves.InOutSine);
	}

	public void PlayDepthSway()
	{
		// Depth goes from -30 back to 0 and focus from 1 out to 13 over 1.5 seconds, and
		// OnDepthSwayComplete fires at the end.
		depthTween = TweenFactory.Restart(depthTween, IntroStartDepth, 0f, 1.5f, SetDepthOffset, OnDepthSwayComplete, EaseCurves.InOutQuad);
		focusTween = TweenFactory.Restart(focusTween, 1f, FarFocusDistance, 1.5f, SetFocusDistance, EaseCurves.InOutQuad);
	}

	public void PlayQuickSway()
	{
		// Starts from the current depth and focus, so cutting into a running sway carries on from
		// where it stands.
		depthTween = TweenFactory.Restart(depthTween, depthOffset, QuickSwayDepth, 0.5f, SetDepthOffset, EaseCurves.OutQuad);
		focusTween = TweenFactory.Restart(focusTween, FocalDistance, NearFocusDistance, 0.5f, SetFocusDistance, EaseCurves.OutQuad);
	}

	public void PlaySlowSway()
	{
		depthTween = TweenFactory.Restart(depthTween, depthOffset, 0f, 0.3f, SetDepthOffset, EaseCurves.OutCubic);
		focusTween = TweenFactory.Restart(focusTween, FocalDistance, FarFocusDistance, 0.3f, SetFocusDistance, EaseCurves.InCubic);
	}

	public void PlayFullSway()
	{
		// For example, a rig X angle of 350 reads as -10, so the pivot's pitch is tweened to 10.
		float duration = 1f;
		depthTween = TweenFactory.Restart(depthTween, depthOffset, FullSwayDepth, duration, SetDepthOffset, EaseCurves.InOutSine);
		heightTween = TweenFactory.Restart(heightTween, heightOffset, FullSwayHeight, duration, SetHeightOffset, EaseCurves.InOutSine);
		// Aims the pivot's tilt at the negative of the rig's own X angle, read as -180..180, so the
		// pivot's pitch cancels the rig's tilt without turning the long way round.
		pitchTween = TweenFactory.Restart(pitchTween, pitch, -Mathf.DeltaAngle(0f, base.transform.localEulerAngles.x), duration, SetPitch, EaseCurves.InOutSine);
		focusTween = TweenFactory.Restart(focusTween, FocalDistance, FullSwayFocusDistance, duration, SetFocusDistance, EaseCurves.InOutSine);
	}

	public void PlayRecenter()
	{
		float duration = 1f;
		depthTween = TweenFactory.Restart(depthTween, depthOffset, 0f, duration, SetDepthOffset, EaseCurves.InOutSine);
		heightTween = TweenFactory.Restart(heightTween, heightOffset, 0f, duration, SetHeightOffset, EaseCurves.InOutSine);
		pitchTween = TweenFactory.Restart(pitchTween, pitch, 0f, duration, SetPitch, EaseCurves.InOutSine);
		focusTween = TweenFactory.Restart(focusTween, FocalDistance, FarFocusDistance, duration, SetFocusDistance, EaseCurves.InOutSine);
	}

	public void PlayHeightSettle()
	{
		// Changes only the focus, easing to 1 over 0.25 seconds.
		focusTween = TweenFactory.Restart(focusTween, FocalDistance, 1f, 0.25f, SetFocusDistance, EaseCurves.OutBack);
	}

	private void SetHorizontalOffset(float value)
	{
		horizontalOffset = value;
		UpdatePosition();
	}

	private void SetDepthOffset(float value)
	{
		depthOffset = value;
		UpdatePosition();
	}

	private void SetHeightOffset(float value)
	{
		heightOffset = value;
		UpdatePosition();
	}

	private void SetPitch(float value)
	{
		pitch = value;
		UpdateRotation();
	}

	private void UpdatePosition()
	{
		// The pivot carries the side offset and depth plus focus offset; for example, depth 6 with
		// focus offset 0 puts it at z 6.
		pivot.localPosition = new Vector3(horizontalOffset, 0f, depthOffset + focusOffset);
		// Height moves the rig itself, always measured from its starting local position.
		base.transform.localPosition = initialLocalPosition + new Vector3(0f, heightOffset, 0f);
	}

	private void UpdateRotation()
	{
		pivot.localRotation = Quaternion.Euler(pitch, 0f, 0f);
	}

	private void SetFocusDistance(float value)
	{
		// The focus offset is taken off before storing; ResetFocusOffset adds it back to recover
		// the value that was passed in.
		FocalDistance = value - focusOffset;
	}

	private void ResetFocusOffset()
	{
		// Adds the offset back to get the value last passed to SetFocusDistance, so clearing the
		// offset and applying it again moves the pivot without changing the requested focus.
		float focusDistance = FocalDistance + focusOffset;
		focusOffset = 0f;
		UpdatePosition();
		SetFocusDistance(focusDistance);
	}

	private static void OnDepthSwayComplete()
	{
		EventBus.Trigger(GameEvent.IntroFinished);
	}
}
