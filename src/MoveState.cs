/// <summary>
/// Five movement states: stopped, moving left or right, falling, or rising.
/// </summary>
public enum MoveState
{
    STOP,
    MOVING_LEFT,
    MOVING_RIGHT,
    FALLING,
    UPPING
}
