using System;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a firmware version of a model.
    /// </summary>
    public class FirmwareDto
    {
        public long FirmwareId { get; set; }

        public string Version { get; set; }

        public ModelDto Model { get; set; }

        public DateTime LastUpdate { get; set; }
    }
}
