namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// The days on which a power schedule runs.
    /// </summary>
    public enum DaysOfWeek
    {
    }
}
