/*
 * StartShake arms a decaying shake and ApplyShake consumes it. Each ApplyShake call counts
 * shakeTime down by the GameTime delta and moves the transform by a random local offset of up to
 * shakeStrength per axis.
 */
using UnityEngine;

[RequireComponent(typeof(ICameraController))]
public class CameraShake : MonoBehaviour
{
	// Shake Parameters

	[SerializeField]
	float m_shakeIntensityScale = 1;
	[SerializeField]
	float m_shakeDurationScale = 1;

	[SerializeField]
	float m_minShakeTime = 0.1f;
	[SerializeField]
	float m_maxShakeTime = 0.4f;

	[SerializeField]
	float m_maxStrength = 1f;

	float shakeStrength;	
	float startShakeStrength;
	float shakeTime = 0;

	bool isShaking;

	public void ApplyShake()
	{
		if (isShaking == true)
		{
			CalcShakeValues();

			transform.Translate(Random.Range(-1f, 1f) * shakeStrength, Random.Range(-1f, 1f) * shakeStrength, Random.Range(-1f, 1f) * shakeStrength, Space.Self);
		}
	}

	public void StartShake(float _frame_strength, float _frame_duration)
	{
		// A request weaker than the shake in progress is ignored.
		if (_frame_strength < shakeStrength)
		{
			return;
		}

		startShakeStrength = _frame_strength * m_shakeIntensityScale;
		// With the default times and a duration of 1, this gives 0.1 + min(0.3, 1) = 0.4.
		shakeTime = m_minShakeTime + Mathf.Min(m_maxShakeTime - m_minShakeTime, _frame_duration * m_shakeDurationScale);

		isShaking = true;
	}

	void CalcShakeValues()
	{
		shakeTime -= GameTime.GetDeltaTime();

		// Strength fades linearly with the remaining time and is capped at m_maxStrength.
		shakeStrength = Mathf.Min(startShakeStrength * shakeTime, m_maxStrength);

		if (shakeTime <= 0)
		{
			shakeStrength = 0;
			isShaking = false;
		}
	}
}
