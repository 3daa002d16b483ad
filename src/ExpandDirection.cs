/// <summary>
/// Names four expansion directions, each pairing a vertical edge with a horizontal side.
/// </summary>
public enum ExpandDirection
{
    TopToLeft, TopToRight, BottomToLeft, BottomToRight
}
