/// <summary>
/// Distinguishes two native sources, valued zero and one in declaration order.
/// </summary>
public enum NativeType
{
    Facebook, Admob
}
