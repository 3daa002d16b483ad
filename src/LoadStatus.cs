/// <summary>
/// Tracks a load through four internal states, from Idle to Success or Failed.
/// </summary>
internal enum LoadStatus
{
    Idle, Loading, Success, Failed
}
