/*
 * Translates between integer action ids and InputAction2 values using two switch tables. The
 * twelve listed pairs match in both directions: ToActionId(Up) gives 13, and ToEventType(13) gives
 * Up again.
 */
using System;
using Rewired;

public static class InputActionMap
{
    public static InputAction2 ToEventType(int action)
    {
        switch (action)
        {
            case 5:
                return InputAction2.Confirm;
            case 4:
                return InputAction2.Pause;

            case 17:
                return InputAction2.Action1;
            case 18:
                return InputAction2.Action2;

            case 11:
                return InputAction2.Right;
            case 12:
                return InputAction2.Left;
            case 10:
                return InputAction2.Down;
            case 13:
                return InputAction2.Up;

            case 19:
                return InputAction2.Left2;
            case 22:
                return InputAction2.Right2;
            case 21:
                return InputAction2.Down2;
            case 20:
                return InputAction2.Up2;
            // Any other id logs a warning and returns the InputAction2 value whose underlying
            // number is 0, so callers cannot tell it apart from whichever member has that value.
            default:
                Logger.LogWarning("Unmapped Rewired Action!");
                return 0;
        }
    }

    public static int ToActionId(InputAction2 type)
    {
        switch (type)
        {
            case InputAction2.Confirm:
                return 5;
            case InputAction2.Pause:
                return 4;
            case InputAction2.Action1:
                return 17;
            case InputAction2.Action2:
                return 18;
            case InputAction2.Right:
                return 11;
            case InputAction2.Left:
                return 12;
            case InputAction2.Down:
                return 10;
            case InputAction2.Up:
                return 13;
            case InputAction2.Left2:
                return 19;
            case InputAction2.Right2:
                return 22;
            case InputAction2.Down2:
                return 21;
            case InputAction2.Up2:
                return 20;
            // Unlisted values log a warning and return -1, which no case of ToEventType accepts.
            default:
                Logger.LogWarning("Unmapped Event!");
                return -1;
        }
    }
}
