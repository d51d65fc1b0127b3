/*
 * Holds one onboarded monitor's serial number, model name, manufacturer and DisplayStatus as plain
 * properties, with the model as a name rather than a ModelDto.
 */
using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of an onboarded monitor.
    /// </summary>
    public class OnBoardMonitorDto
    {
        public long OnBoardMonitorsId { get; set; }

        public string SerialNumber { get; set; }

        public string ModelName { get; set; }

        public string Manufacture { get; set; }

        public DisplayStatus DisplayStatus { get; set; }
    }
}
