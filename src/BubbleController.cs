/// <summary>
/// Holds the score modes as the play counters name them.
/// </summary>
public class BubbleController
{
    public enum ScoreMode
    {
        STANDARD = 2,
        VEGAS = 3
    }
}
