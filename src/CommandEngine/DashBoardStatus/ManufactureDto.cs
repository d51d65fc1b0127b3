namespace IXVEVO.Displays.CommandEngine.DashBoardStatus
{
    /// <summary>
    /// Count of the valid monitors made by one of the manufacturer names.
    /// </summary>
    public class ManufactureDto
    {
        public int HpMonitorCount { get; set; }
    }
}
