/// <summary>
/// Rotation sense as a sign: clockwise is -1 and anticlockwise is +1.
/// </summary>
public enum Direction
{
    ClockWise = -1,
    AntiClockWise = 1
}
