using IXVEVO.Displays.CommandEngine.DashBoardStatus;

namespace IXVEVO.Displays.CommandEngine.DTO.DashBoardStatus
{
    /// <summary>
    /// The dashboard figures of the monitors.
    /// </summary>
    public class DashBoardStatusDto
    {
        public ManufactureDto Manufacture { get; set; }

        public DisplayStatusDto DisplayStatus { get; set; }

        public BackLightHoursDto BackLightHours { get; set; }
    }
}
