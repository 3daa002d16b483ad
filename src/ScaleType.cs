/// <summary>
/// Selects no scaling, or scaling computed from either width or height.
/// </summary>
public enum ScaleType
{
    None, CalcWidth, CalcHeight
}
