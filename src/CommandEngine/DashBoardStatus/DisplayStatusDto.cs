namespace IXVEVO.Displays.CommandEngine.DashBoardStatus
{
    /// <summary>
    /// Counts of the valid monitors by display status.
    /// </summary>
    public class DisplayStatusDto
    {
        public int OnCount { get; set; }

        public int StandbyCount { get; set; }

        public int SuspendCount { get; set; }

        public int OffCount { get; set; }

        public int DisconnectedCount { get; set; }
    }
}
