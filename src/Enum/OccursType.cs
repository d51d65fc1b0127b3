namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// How often a power schedule occurs.
    /// </summary>
    public enum OccursType
    {
    }
}
