/*
 * Tracks a vehicle's stamina tick by tick. During a tick, callers signal demand through CanPedal
 * or StartBoost, which set m_isDraining. UpdateStamina then applies drain or recovery, clamps the
 * value, clears the flag and publishes StaminaFraction. A boost lasts at least m_minBoostDuration
 * and ends once that time passes or stamina drops below 0.1. Reset restores the default stamina
 * and publishes it through a zero-length update.
 */
using UnityEngine;
using Pelnevia.Downhill;

/// <summary>
/// Stamina lies in 0 to m_maxStamina; IsBoosting tells whether a boost runs.
/// </summary>
public class StaminaController : MonoBehaviour, IVehicleMotor, StaminaInfo
{
    // Fields
    private float m_stamina;
    private float m_boostEndTime;
    private bool m_isDraining;

    [SerializeField] private float m_maxStamina = 100;
    [SerializeField] private float m_defaultStamina = 100;

    [SerializeField] private float m_minRequiredStamina = 2;
    [SerializeField] private float m_minRequiredBoostStamina = 10;

    [SerializeField] private float m_staminaUsageRegular = 2;
    [SerializeField] private float m_staminaUsageWithBoost = 5;

    [SerializeField] private float m_recoveryRate = 8;
    [SerializeField] private float m_recoveryRateSlow = 2;

    [SerializeField] private float m_minBoostDuration = 2;


    public float StaminaFraction { get; private set; }
    public bool IsBoosting { get; private set; }

    public bool CanBoost => m_stamina > m_minRequiredBoostStamina;
    public void SetSteering(float steering)
    {
    }

    public void SetBrake(float brake)
    {
    }


    public bool CanPedal
    {
        get
        {
            // Reading this property is itself a request: it marks the current tick as draining,
            // even when it returns false.
            m_isDraining = true;
            return m_stamina > m_minRequiredStamina;
        }
    }


    public void StartBoost()
    {
        TryStartBoost();
        m_isDraining = true;
    }

    private void TryStartBoost()
    {
        // Starting a new boost needs more than 10 stamina, but a running boost can be renewed down
        // to 2. For example, at 5 stamina a running boost gets a new end time while an idle one
        // does not start.
        if (m_stamina > m_minRequiredBoostStamina || (IsBoosting && m_stamina > m_minRequiredStamina))
        {
            IsBoosting = true;
            m_boostEndTime = GameTime.GetTime() + m_minBoostDuration;
        }
    }

    private void UpdateBoost()
    {
        if (IsBoosting)
        {
            // The end check runs at the start of each UpdateStamina, before that tick's drain.
            if (m_boostEndTime < GameTime.GetTime() || m_stamina < 0.1f)
            {
                IsBoosting = false;
            }
        }
    }



    public void UpdateStamina(float deltaTime)
    {
        UpdateBoost();

        // Per second with the defaults: boosting drains 5 and recovers nothing; draining drains 2
        // and recovers 2, a net change of 0; idle recovers 8.
        m_stamina -= deltaTime * (IsBoosting ? m_staminaUsageWithBoost : (m_isDraining ? m_staminaUsageRegular : 0));
        m_stamina += deltaTime * (IsBoosting ? 0.0f : (m_isDraining ? m_recoveryRateSlow : m_recoveryRate));
        m_stamina = Mathf.Clamp(m_stamina, 0.0f, m_maxStamina);

        // The draining flag lasts for a single update, so demand must be signalled again every
        // tick.
        m_isDraining = false;

        StaminaFraction = m_stamina / m_maxStamina;

        string text = "Stamina: ";
        text += string.Format(" {0}%", (StaminaFraction * 100).ToString("0"));
        DebuggingOutput.AddOutput("stamina", text);
    }


    // Reset player start data.
    public void Reset()
    {
        m_stamina = m_defaultStamina;

        m_isDraining = false;
        IsBoosting = false;
        m_boostEndTime = 0f;

        // A zero-length update changes nothing but refreshes StaminaFraction and the debug line.
        UpdateStamina(0f);
    }
}
