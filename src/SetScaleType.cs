/// <summary>
/// Chooses which dimensions a scale applies to: none, one, or both.
/// </summary>
public enum SetScaleType
{
    None, OnlyWidth, OnlyHeight, All
}
