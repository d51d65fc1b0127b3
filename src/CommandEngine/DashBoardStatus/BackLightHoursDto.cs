namespace IXVEVO.Displays.CommandEngine.DashBoardStatus
{
    /// <summary>
    /// Counts of the valid monitors by backlight hours, 720 hours counting as one month.
    /// </summary>
    public class BackLightHoursDto
    {
        public int OneMonthCount { get; set; }

        public int ThreeMonthCount { get; set; }

        public int SixMonthCount { get; set; }

        public int UpToOneYearCount { get; set; }

        public int AboveOneYearCount { get; set; }
    }
}
