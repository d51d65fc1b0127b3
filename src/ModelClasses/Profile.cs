/*
 * Maps the Profile table, a typed profile with a validity flag and a unique name, to ProfileDto.
 * Only the conversion to a DTO exists, and the MonitorProfiles links are not carried.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("Profile")]
    public class Profile
    {
        public Profile()
        {
            this.MonitorProfiles = new List<MonitorProfile>();
        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ProfileId { get; set; }

        /// <summary>
        /// ProfileUniqueName, not ProfileName, is the unique column and is capped at 300
        /// characters; ProfileName may repeat.
        /// </summary>
        [StringLength(300)]
        [Index(IsUnique = true)]
        public string ProfileUniqueName { get; set; }

        public string ProfileName { get; set; }

        public Enum.ProfileType ProfileType { get; set; }

        /// <summary>
        /// IsValid here is a bool, unlike Monitor.IsValid, which is an int.
        /// </summary>
        public bool IsValid { get; set; }

        public virtual ICollection<MonitorProfile> MonitorProfiles { get; set; }

        public ProfileDto GetDtoInstance()
        {
            return new ProfileDto
            {
                ProfileId = ProfileId,
                ProfileName = ProfileName,
                ProfileType = ProfileType,
                IsValid = IsValid,
                ProfileUniqueName = ProfileUniqueName
            };
        }
    }
}
