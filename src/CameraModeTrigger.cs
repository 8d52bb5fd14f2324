/*
 * Reacts to the player entering by applying one camera change picked by the serialized mode: a
 * parameter modifier, a replacement camera transform capped at a maximum influence, or a blend
 * that resets the chosen blend flags. Each change runs over m_blendTime seconds. When enabled in
 * play mode it first migrates older saved parameters by checking a stored version number.
 */
using UnityEngine;

using Pelnevia.Downhill.Cameras.Modifier;

/// <summary>
/// Changes the camera behaviour when the player enters.
/// </summary>
public class CameraModeTrigger : PlayerTriggerBase
{
    private enum CameraMode
    {
        TriggerCameraModifierVolume,
        SwitchReplacementCamera,
        ClearResetFlags
    };
    
    [SerializeField]
    private CameraMode m_mode;

    [SerializeField]
    private CameraModifierParameters m_overrideParameter;

    [SerializeField]
    private Transform m_replacementCamera;

    [SerializeField]
    private bool m_cinematicMode;

    [SerializeField]
    [HideInInspector]
    private int m_API_version;

    /// <summary>
    /// see <see cref="BlendFlags"/> for details
    /// </summary>
    [SerializeField]
    private BlendFlags m_resetFlags
        = BlendFlags.Distance
        | BlendFlags.Height
        | BlendFlags.Pitch
        | BlendFlags.Yaw
        | BlendFlags.FieldOfView;

    /// <summary>
    /// camera transition duration: in seconds
    /// </summary>
    [SerializeField]
    private float m_blendTime = 2f;

    /// <summary>
    /// max influence of replacement camera [0.0f...1.0f]
    /// </summary>
    [SerializeField]
    private float m_maxInfluence = 1f;

    void OnEnable()
    {
        // The upgrade is skipped in edit mode, so the stored version and parameters change only
        // while playing.
        if (Application.isPlaying)
            UpgradeSubcomponents();
    }

    public override void OnPlayerEnter(int index, bool isFirstEnter)
    {
        // Only the branch for m_mode runs. The fields used by the other modes are ignored.
        switch (m_mode)
        {
            case CameraMode.TriggerCameraModifierVolume:
                ScreenManager2.PlayCamera.ApplyModifier(m_overrideParameter, m_blendTime);
                break;
            case CameraMode.SwitchReplacementCamera:
                ScreenManager2.PlayCamera.ApplyTransformModifier(m_replacementCamera, m_maxInfluence, m_blendTime);
                break;
            case CameraMode.ClearResetFlags:
                // The flags go to the camera as an int bit mask. By default it combines distance,
                // height, pitch, yaw and field of view.
                ScreenManager2.PlayCamera.SetBlend(m_blendTime, (int)m_resetFlags);
                break;
        }
    }

    /// <summary>
    /// Update subcomponents to latest revision.
    /// </summary>
    void UpgradeSubcomponents()
    {
        // Upgrade to API_version 1
        if (m_API_version < 1)
        {
            // Only relative parameters get the ±0.15 vertical shift range. Absolute ones keep
            // their saved values.
            if (!m_overrideParameter.absolute)
            {
                m_overrideParameter.verticalShiftMin = -0.15f;
                m_overrideParameter.verticalShiftMax = 0.15f;
            }
            // Raising the version makes later enables skip this block, so shift values edited
            // afterwards are not overwritten again.
            m_API_version = 1;
        }
    }
}
