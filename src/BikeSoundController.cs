/*
 * Drives the rider's looping and one-shot sounds from the bike's telemetry. OnRideStarted and
 * OnRideStopped alternate by swapping which of the RideStarted and RiderCrashed listeners is
 * registered, and they toggle isActive and the freewheel-click coroutine. While active, Update
 * reads the vehicle interfaces into smoothed fields. ApplyBikeValues feeds those fields to the
 * wind loop, ApplyGroundValues feeds them to the current surface's roll and slide loops, and
 * PlayWheeleClick reads them too. OnEnable must run first, because it caches the interfaces and
 * creates the loops every other method uses.
 */
using System.Collections;
using UnityEngine;
using Pelnevia.Framework.Audio;
using Pelnevia.Downhill.Tracks;
using Pelnevia.Downhill.Tracks.Grounds;
using Pelnevia.Framework.EventSystem;

public class BikeSoundController : MonoBehaviour
{
	const float RESET_VALUE = 1.0F;

	//Bike
	[SerializeField]
	AudioClipGroup m_windAudioClipGroup;
	[SerializeField]
	float m_clickFrequency = 1.5F;
	[SerializeField]
	float m_clickVolume = 0.5F;
	[SerializeField]
	AudioClipGroup m_freewheelClickAudioGroup;
	[SerializeField]
	AudioClipGroup m_bikerFreefallSounds;
	[SerializeField]
	AudioClipGroup m_bikerHitSounds;
	[SerializeField]
	AudioClipGroup m_bikerGroan;

	/// <summary>
	/// Minimum gap, in GameTime units, between two ground impact sounds.
	/// </summary>
	[SerializeField]
	float m_mindGroundImpactTimeout;

	float slideValue = RESET_VALUE;

	WindAudioLoop m_windAudio;
	DualBlendedAudioSource m_tarmacAudio;
	DualBlendedAudioSource m_landtypeAudio;

	IVehicleInfo m_bike;
	IVehicleTelemetry m_movement;
	IVehicleKinematics m_wheelController;

	bool isActive;

	float front;
	float rear;
	float frontRear;
	float contact;
	float speed;
	float nextImpactTimeout;

	Transform m_trans;

	/// <summary>
	/// Hash of the surface audio group whose loops are playing, 0 until a surface has been seen.
	/// </summary>
	int currentGroundHashCode = 0;

	void OnEnable()
	{
		isActive = false;

		EventBus.AddListener(GameEvent.RideStarted, OnRideStarted);
		EventBus.AddListener(GameEvent.WheelCollisionThresholdExceeded, WheelCollisionThresholdExceeded);
		EventBus.AddListener(GameEvent.RiderDied, RiderDied);

		m_trans = transform;

		// The three interfaces are looked up on this object or its parents, and they must be
		// present there, because Update and the coroutine use them directly.
		m_bike = GetComponentInParent<IVehicleInfo>();
		m_movement = GetComponentInParent<IVehicleTelemetry>();
		m_wheelController = GetComponentInParent<IVehicleKinematics>();

		m_windAudio = new WindAudioLoop(m_trans);
		m_tarmacAudio = new DualBlendedAudioSource(m_trans);
		m_landtypeAudio = new DualBlendedAudioSource(m_trans);
	}

	void OnDisable()
	{
		EventBus.RemoveListener(GameEvent.RideStarted, OnRideStarted);
		EventBus.RemoveListener(ActorEventId.RiderCrashed, OnRideStopped);
		EventBus.RemoveListener(GameEvent.WheelCollisionThresholdExceeded, WheelCollisionThresholdExceeded);
		EventBus.RemoveListener(GameEvent.RiderDied, RiderDied);
	}

	public void OnRideStarted()
	{
		isActive = true;
		m_windAudio.Go(m_windAudioClipGroup);

		// The coroutine is started by name so that OnRideStopped can stop it by the same name.
		StartCoroutine("PlayWheeleClick");
		// Setting the timeout to the current time lets an impact sound play on the first active
		// frame.
		nextImpactTimeout = GameTime.GetTime();
		EventBus.RemoveListener(GameEvent.RideStarted, OnRideStarted);
		EventBus.AddListener(ActorEventId.RiderCrashed, OnRideStopped);
	}

	public void OnRideStopped()
	{
		isActive = false;
		m_windAudio.Stop();
		// The ground loops fall silent with the ride; the next ride's Update raises them again.
		m_tarmacAudio.SetIntesity(0f);
		m_tarmacAudio.Update();
		m_landtypeAudio.SetIntesity(0f);
		m_landtypeAudio.Update();

		StopCoroutine("PlayWheeleClick");

		EventBus.AddListener(GameEvent.RideStarted, OnRideStarted);
		EventBus.RemoveListener(ActorEventId.RiderCrashed, OnRideStopped);
	}

	//Update
	public void Update()
	{
		if (!isActive)
		{
			return;
		}

		// Values are divided by MaxSpeed, which must be non-zero or these become infinite or NaN.
		front = m_wheelController.Speed3D / m_wheelController.MaxSpeed;
		rear = m_wheelController.Speed2D / m_wheelController.MaxSpeed;
		frontRear = m_bike.AccelerationInput;
		// A Lerp factor of Time.deltaTime * 10 moves each smoothed value about a sixth of the way
		// to its target per frame at 60 fps.
		slideValue = Mathf.Lerp(slideValue, (m_wheelController.RearSkid + m_wheelController.FrontSkid) * 0.5f, Time.deltaTime * 10);

		// contact heads to 1 while either wheel is less than 0.1 from the ground, and to 0 when
		// both are higher.
		contact = Mathf.Lerp(contact, m_movement.FrontGroundDistance < 0.1f || m_movement.RearGroundDistance < 0.1f ? 1 : 0, Time.deltaTime * 10);

		speed = Mathf.Lerp(speed, front, Time.deltaTime * 10);

		ApplyBikeValues();
		ApplyGroundValues();
	}

	void ApplyBikeValues()
	{
		m_windAudio.SetIntesity(speed);
		m_windAudio.SetPitch(speed);
		m_windAudio.Update();
	}

	void ApplyGroundValues()
	{
		GroundAudioGroup currentAudio = m_movement.Surface.CurrentAudioGroup;

		int hashCode = currentAudio.GetHashCode();

		// A group with a new hash restarts both loops with its roll and slide clips. Frames with
		// the same hash only update pitch and intensity.
		if (hashCode != currentGroundHashCode)
		{
			m_tarmacAudio.Go(currentAudio.rollAudio);
			m_landtypeAudio.Go(currentAudio.slideAudio);
			currentGroundHashCode = hashCode;
		}

		if (m_movement.FrontImpact > 0.1f || m_movement.RearImpact > 0.1f)
		{
			// Once an impact sound plays, further impacts are dropped until
			// m_mindGroundImpactTimeout has passed. The volume is the rear impact alone, and the
			// sum of both impacts goes as the extra parameter.
			if (nextImpactTimeout < GameTime.GetTime())
			{
				nextImpactTimeout = GameTime.GetTime() + m_mindGroundImpactTimeout;
				AudioPlayer.Play(currentAudio.impactAudio, m_movement.RearImpact, m_trans, m_movement.RearImpact + m_movement.FrontImpact);
			}
		}

		DebuggingOutput.AddOutput("bkSound_gndAudio", "BikeSound:\n\tSlide: " + slideValue.ToString("0.00") + "(Front: " + m_wheelController.RearSkid.ToString("0.0") + " + Rear: " + m_wheelController.FrontSkid.ToString("0.0") + ")\n\tSmoothSpeed: " + speed.ToString("0.0") + "\n\tSmoothContact: " + contact.ToString("0.00"));

		m_landtypeAudio.SetPitch(speed);
		// The slide loop rises once slideValue passes 0.1 and is muted off the ground. For
		// example, slideValue 0.6, speed 0.5 and contact 1 give 0.5 × 2 × 1 × 1 = 1, while a
		// slideValue at or below 0.1 gives zero or less.
		m_landtypeAudio.SetIntesity((slideValue - 0.1F) * 2F * Mathf.Min(1F, 100 * speed) * contact);

		m_tarmacAudio.SetPitch(speed);
		// The roll loop loses loudness with the square of the slide: speed 0.5 and slideValue 0.6
		// give 0.5 − 0.36 = 0.14.
		m_tarmacAudio.SetIntesity((speed - slideValue * slideValue) * contact);

		m_tarmacAudio.Update();
		m_landtypeAudio.Update();
	}

	//Callbacks
	void WheelCollisionThresholdExceeded()
	{
		AudioPlayer.Play(m_bikerGroan, 1f, m_trans);
		AudioPlayer.Play(m_bikerHitSounds, 1f, m_trans);
	}
	void RiderDied()
	{
		AudioPlayer.Play(m_bikerFreefallSounds, 1f, m_trans);
	}

	IEnumerator PlayWheeleClick()
	{
		float frequency;

		while (true)
		{
			// Clicks sound only above 0.2 of MaxSpeed and when the volume clears 20% of
			// m_clickVolume, which holds while AccelerationInput stays below 0.8.
			if (front > 0.2f)
			{
				float volume = Mathf.Clamp01(1 - frontRear) * m_clickVolume;

				if (volume > m_clickVolume * 0.2f)
				{
					AudioPlayer.Play(m_freewheelClickAudioGroup, volume, m_trans);
				}
			}
			// The interval shrinks with speed and grows with input. For example, m_clickFrequency
			// 1.5 and front 1 with no input give 1/1.5 ≈ 0.67 s. Slower speeds give more than 1
			// and are capped at 1, and a negative denominator clamps to 0.02.
			frequency = Mathf.Clamp(1 / (m_clickFrequency * front * RESET_VALUE - Mathf.Clamp01(frontRear * 1.5f)), 0.02f, 1);
			yield return new WaitForSeconds(frequency);
		}
	}
}
