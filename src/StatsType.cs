/// <summary>
/// Stat kinds; Level, numbered zero, is the only value.
/// </summary>
public enum StatsType
{
    Level
}
