/// <summary>
/// Data carried by a game event to the achievements.
/// </summary>
public interface ICommonEventData
{
}

/// <summary>
/// An event that carries nothing beyond its kind, such as a task reward.
/// </summary>
public struct CommonEventData : ICommonEventData
{
}
