/// <summary>
/// The four corners of a rectangle, counterclockwise from the lower left.
/// </summary>
public enum Corner
{
    LowerLeft,
    LowerRight,
    TopRight,
    TopLeft
}
