/*
 * Maps the Firmware table, a version string and last-update time tied to an optional Model, to and
 * from FirmwareDto. Both directions carry Model as a nested DTO or entity. ModelId and the
 * Monitors collection are left untouched in both.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("Firmware")]
    public class Firmware
    {
        public Firmware()
        {
            this.Monitors = new List<Monitor>();
        }

        /// <summary>
        /// The model is rebuilt from the DTO as a new Model entity; a null DTO.Model leaves Model
        /// null.
        /// </summary>
        public Firmware(FirmwareDto firmwareDto)
        {
            this.Monitors = new List<Monitor>();
            // A null DTO leaves only the empty Monitors list, as the parameterless constructor
            // does.
            if (firmwareDto != null)
            {
                FirmwareId = firmwareDto.FirmwareId;
                Version = firmwareDto.Version;
                // ModelId stays null here; the link comes only through the new Model object, which
                // carries the DTO's ModelId.
                Model = firmwareDto.Model != null ? new Model(firmwareDto.Model) : null;
                LastUpdate = firmwareDto.LastUpdate;
            }
        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long FirmwareId { get; set; }

        /// <summary>
        /// Nullable foreign key, so a firmware row may exist without a model.
        /// </summary>
        public long? ModelId { get; set; }

        public virtual Model Model { get; set; }

        public string Version { get; set; }

        public DateTime LastUpdate { get; set; }

        public virtual ICollection<Monitor> Monitors { get; set; }

        /// <summary>
        /// A null Model maps to a null DTO.Model.
        /// </summary>
        public FirmwareDto GetDtoInstance()
        {
            return new FirmwareDto
            {
                FirmwareId = FirmwareId,
                Version = Version,
                Model = Model?.GetDtoInstance(),
                LastUpdate = LastUpdate,
            };
        }
    }
}
