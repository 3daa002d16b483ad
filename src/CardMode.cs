public enum CardMode
{
    /// <summary>
    /// Each value equals the count its name gives, so casting to int yields 1 or 3.
    /// </summary>
    One = 1, Three = 3
}
