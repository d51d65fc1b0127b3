/*
 * Maps the Monitor table, the central entity that ties a display to its host PC, location,
 * firmware and model and owns its profiles, schedules, features and tags. The DTO constructor
 * copies every scalar field, builds a new entity for each navigation and for each feature, and
 * points every feature back to this monitor. GetDtoInstance walks the same graph in the other
 * direction, flattens the sub-features of all features into one list and collects tag DTOs.
 * Profiles and schedules are left out of both directions.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("Monitor")]
    public class Monitor
    {
        /// <summary>
        /// Starts all four collections empty so Add can be called on a new monitor without a null
        /// check.
        /// </summary>
        public Monitor()
        {
            this.MonitorProfiles = new List<MonitorProfile>();
            this.Schedulers = new List<Scheduler>();
            this.MonitorFeatures = new List<MonitorFeature>();
            this.MonitorTags = new List<MonitorTag>();
        }

        /// <summary>
        /// Each navigation is built as a new entity from its DTO part; a null DTO part leaves
        /// HostPc, Location, Firmware or Model null.
        /// </summary>
        public Monitor(MonitorDto monitorDto)
        {
            this.MonitorProfiles = new List<MonitorProfile>();
            this.Schedulers = new List<Scheduler>();
            this.MonitorFeatures = new List<MonitorFeature>();
            this.MonitorTags = new List<MonitorTag>();
            // A null DTO leaves a blank monitor with empty collections and IsValid at its default.
            if (monitorDto != null)
            {
                MonitorId = monitorDto.MonitorId;
                SerialNumber = monitorDto.SerialNumber;
                PartNumber = monitorDto.PartNumber;
                Manufacture = monitorDto.Manufacture;
                ProductNameDescription = monitorDto.ProductNameDescription;
                YoM = monitorDto.YoM;
                BackLightHours = monitorDto.BackLightHours;
                DisplayStatus = monitorDto.DisplayStatus;
                VcpCommandStatus = monitorDto.VcpCommandStatus;
                DeviceName = monitorDto.DeviceName;
                Uid = monitorDto.Uid;
                EdidBlock = monitorDto.EdidBlock;
                ActiveStatus = monitorDto.ActiveStatus;
                Resolution = monitorDto.Resolution;
                IsPrimary = monitorDto.IsPrimary;
                UserFriendlyName = monitorDto.UserFriendlyName;
                DscString = monitorDto.DscString;
                SerialNumberId = monitorDto.SerialNumberId;
                ProductCodeId = monitorDto.ProductCodeId;
                ProductCodeIdString = monitorDto.ProductCodeIdString;
                EdidVersion = monitorDto.EdidVersion;
                IsDigital = monitorDto.IsDigital;
                ScreenSize = monitorDto.ScreenSize;
                // Foreign-key ids such as HostPcId are not set here; each link comes only through
                // the new navigation entity, which carries the id from its DTO.
                HostPc = monitorDto.HostPc != null ? new HostPc(monitorDto.HostPc) : null;
                Location = monitorDto.Location != null ? new Location(monitorDto.Location) : null;
                Firmware = monitorDto.Firmware != null ? new Firmware(monitorDto.Firmware) : null;
                Model = monitorDto.Model != null ? new Model(monitorDto.Model) : null;
                IsValid = monitorDto.IsValid;
                LastActiveUserName = monitorDto.LastActiveUserName;
                IsLegacy = monitorDto.IsLegacy;
                IsHpManufactured = monitorDto.IsHpManufactured;
                // Each feature DTO becomes a new MonitorFeature of this monitor.
                if(monitorDto.MonitorFeatures != null)
                {
                    foreach (MonitorFeatureDto monitorFeatureDto in monitorDto.MonitorFeatures)
                    {
                        // MonitorFeature's own constructor builds a separate Monitor from the
                        // feature DTO's Monitor part. The initializer then replaces it with this,
                        // so every feature points back to the monitor being built rather than to a
                        // copy.
                        MonitorFeatures.Add(new MonitorFeature(monitorFeatureDto) { Monitor = this });
                    }
                }
            }
        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long MonitorId { get; set; }

        /// <summary>
        /// HostPcId, LocationId, FirmwareId and ModelId are nullable, so a monitor row may exist
        /// with any of these links absent.
        /// </summary>
        public long? HostPcId { get; set; }

        public virtual HostPc HostPc { get; set; }

        public long? LocationId { get; set; }

        public virtual Location Location { get; set; }

        public long? FirmwareId { get; set; }

        public virtual Firmware Firmware { get; set; }

        public long? ModelId { get; set; }

        public virtual Model Model { get; set; }

        public string SerialNumber { get; set; }

        public string PartNumber { get; set; }

        public string Manufacture { get; set; }

        public string ProductNameDescription { get; set; }

        public string YoM { get; set; }

        public long BackLightHours { get; set; }

        public Enum.DisplayStatus DisplayStatus { get; set; }

        public string VcpCommandStatus { get; set; }

        public string DeviceName { get; set; }

        public string Uid { get; set; }

        /// <summary>
        /// Raw EDID bytes are assigned by reference in both directions, so the DTO and the entity
        /// share one array.
        /// </summary>
        public byte[] EdidBlock { get; set; }

        public string ActiveStatus { get; set; }

        public string Resolution { get; set; }

        /// <summary>
        /// IsPrimary and ActiveStatus are strings, copied unchanged in both directions with no
        /// parsing.
        /// </summary>
        public string IsPrimary { get; set; }

        public string UserFriendlyName { get; set; }

        public string DscString { get; set; }

        public int SerialNumberId { get; set; }

        public int ProductCodeId { get; set; }

        public string ProductCodeIdString { get; set; }

        public string EdidVersion { get; set; }

        public bool IsDigital { get; set; }

        public string ScreenSize { get; set; }

        /// <summary>
        /// Defaults to IsValidValue.Valid, so a monitor created without a DTO value counts as valid.
        /// </summary>
        public int IsValid { get; set; } = (int)Enum.IsValidValue.Valid;

        public string LastActiveUserName { get; set; }

        public bool IsLegacy { get; set; }

        public bool IsHpManufactured { get; set; }

        /// <summary>
        /// Profiles and schedules are linked through MonitorProfile and Scheduler rows that point
        /// back by MonitorId; neither DTO conversion here touches them.
        /// </summary>
        public virtual ICollection<MonitorProfile> MonitorProfiles { get; set; }

        public virtual ICollection<Scheduler> Schedulers { get; set; }

        public virtual ICollection<MonitorFeature> MonitorFeatures { get; set; }

        public virtual ICollection<MonitorTag> MonitorTags { get; set; }

        /// <summary>
        /// A null HostPc, Location, Firmware or Model maps to a null DTO part.
        /// </summary>
        public MonitorDto GetDtoInstance()
        {
            // MonitorFeatures and SubFeatures start as empty lists here so the loops below can add
            // to them.
            MonitorDto monitorDtoInstance = new MonitorDto
            {
                MonitorId = MonitorId,
                SerialNumber = SerialNumber,
                PartNumber = PartNumber,
                Manufacture = Manufacture,
                ProductNameDescription = ProductNameDescription,
                YoM = YoM,
                BackLightHours = BackLightHours,
                DisplayStatus = DisplayStatus,
                VcpCommandStatus = VcpCommandStatus,
                DeviceName = DeviceName,
                Uid = Uid,
                EdidBlock = EdidBlock,
                ActiveStatus = ActiveStatus,
                Resolution = Resolution,
                IsPrimary = IsPrimary,
                UserFriendlyName = UserFriendlyName,
                DscString = DscString,
                SerialNumberId = SerialNumberId,
                ProductCodeId = ProductCodeId,
                ProductCodeIdString = ProductCodeIdString,
                EdidVersion = EdidVersion,
                IsDigital = IsDigital,
                ScreenSize = ScreenSize,
                HostPc = HostPc?.GetDtoInstance(),
                Location = Location?.GetDtoInstance(),
                Firmware = Firmware?.GetDtoInstance(),
                Model = Model?.GetDtoInstance(),
                IsValid = IsValid,
                LastActiveUserName = LastActiveUserName,
                IsLegacy = IsLegacy,
                IsHpManufactured = IsHpManufactured,
                MonitorFeatures = new List<MonitorFeatureDto>(),
                SubFeatures = new List<SubFeatureDto>()
            };
            foreach (MonitorFeature monitorFeature in MonitorFeatures)
            {
                // Each feature is converted with supportLazyLoad left false, so its DTO carries no
                // Monitor and the conversion does not call back into this method.
                monitorDtoInstance.MonitorFeatures.Add(monitorFeature.GetDtoInstance());
                // Sub-features of all features go into one flat list: with two features holding 2
                // and 3 sub-features, SubFeatures ends with 5 entries.
                if (monitorFeature.SubFeatures != null)
                {
                    foreach (SubFeature subFeature in monitorFeature.SubFeatures)
                    {
                        monitorDtoInstance.SubFeatures.Add(subFeature.GetDtoInstance());
                    }
                }
            }

            // Each tag link adds one entry; a link whose Tag is null adds a null entry instead of
            // being skipped.
            foreach (MonitorTag monitorTag in MonitorTags)
            {
                monitorDtoInstance.TagDtOs.Add(monitorTag.Tag?.GetDtoInstance());
            }
            return monitorDtoInstance;
        }
    }
}
