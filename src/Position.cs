/// <summary>
/// Card places that are not one of the seven columns (0 to 6).
/// </summary>
public enum Position
{
    Washcard = -2, OpenCards = -1, UnKnow = -99
}
