namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// What a transfer delivers.
    /// </summary>
    public enum TransferType
    {
        Monitor
    }
}
