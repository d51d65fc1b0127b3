namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// The kind of a profile.
    /// </summary>
    public enum ProfileType
    {
    }
}
