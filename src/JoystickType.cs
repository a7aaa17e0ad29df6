/// <summary>
/// Selects how the joystick is placed on screen.
/// </summary>
public enum JoystickType
{
    Fixed = 0,
    Floating = 1,
    Dynamic = 2
}
