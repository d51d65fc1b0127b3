namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// The power state reported by a monitor; Unknown counts as disconnected.
    /// </summary>
    public enum DisplayStatus
    {
        On,
        StandBy,
        Suspend,
        Off,
        Unknown,
        Stopped
    }
}
