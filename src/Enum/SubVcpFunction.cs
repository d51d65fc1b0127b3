namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// The power option that a schedule applies.
    /// </summary>
    public enum SubVcpFunction
    {
    }
}
