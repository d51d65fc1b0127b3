namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// The acknowledgement state of a transfer.
    /// </summary>
    public enum AckStatus
    {
    }
}
