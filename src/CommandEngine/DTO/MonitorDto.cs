using System.Collections.Generic;
using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a monitor with its host PC, location, model, firmware, features and tags.
    /// </summary>
    public class MonitorDto
    {
        public long MonitorId { get; set; }

        public string SerialNumber { get; set; }

        public string PartNumber { get; set; }

        public string Manufacture { get; set; }

        public string ProductNameDescription { get; set; }

        public string YoM { get; set; }

        public long BackLightHours { get; set; }

        public DisplayStatus DisplayStatus { get; set; }

        public string VcpCommandStatus { get; set; }

        public string DeviceName { get; set; }

        public string Uid { get; set; }

        public byte[] EdidBlock { get; set; }

        public string ActiveStatus { get; set; }

        public string Resolution { get; set; }

        public string IsPrimary { get; set; }

        public string UserFriendlyName { get; set; }

        public string DscString { get; set; }

        public int SerialNumberId { get; set; }

        public int ProductCodeId { get; set; }

        public string ProductCodeIdString { get; set; }

        public string EdidVersion { get; set; }

        public bool IsDigital { get; set; }

        public string ScreenSize { get; set; }

        public HostPcDto HostPc { get; set; }

        public LocationDto Location { get; set; }

        public FirmwareDto Firmware { get; set; }

        public ModelDto Model { get; set; }

        public int IsValid { get; set; }

        public string LastActiveUserName { get; set; }

        public bool IsLegacy { get; set; }

        public bool IsHpManufactured { get; set; }

        public List<MonitorFeatureDto> MonitorFeatures { get; set; }

        /// <summary>
        /// The sub-features of every feature in one list.
        /// </summary>
        public List<SubFeatureDto> SubFeatures { get; set; }

        /// <summary>
        /// Never null on a new instance, so tags can be added without a check.
        /// </summary>
        public List<TagDto> TagDtOs { get; set; } = new List<TagDto>();
    }
}
