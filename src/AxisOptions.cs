/// <summary>
/// Selects which joystick axes give input.
/// </summary>
public enum AxisOptions
{
    Both = 0,
    Horizontal = 1,
    Vertical = 2
}
