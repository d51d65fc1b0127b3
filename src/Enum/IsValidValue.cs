namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// Values of Monitor.IsValid.
    /// </summary>
    public enum IsValidValue
    {
        Valid = 1
    }
}
