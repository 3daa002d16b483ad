/// <summary>
/// Selects no sizing, or a size computed from either width or height.
/// </summary>
public enum SizeType
{
    None, CalcWidth, CalcHeight
}
