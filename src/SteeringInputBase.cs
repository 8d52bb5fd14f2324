using System;
using UnityEngine;

/// <summary>
/// One input device of a player (gamepad, keyboard or mouse), read through Rewired. Steering and
/// Throttle lie in [-1, 1]; IsActive tells whether the player is using the device right now.
/// </summary>
public interface SteeringInputBase
{
    float Steering { get; }

    float Throttle { get; }

    bool IsActive { get; }

    bool GetButton(int actionId);

    void Initialize(Rewired.Player player, Func<Transform> cameraTransformGetter, Func<Transform> characterTransformGetter);

    /// <summary>
    /// Reads the device; called once per frame.
    /// </summary>
    void UpdateInput();

    /// <summary>
    /// areMapsEnabled switches the default (menu) maps on and the gameplay maps off;
    /// isOverrideActive switches to the text input maps where the device has them.
    /// </summary>
    void SetMapsEnabled(bool areMapsEnabled, bool isOverrideActive);
}
