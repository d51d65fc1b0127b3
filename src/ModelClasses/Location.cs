/*
 * Maps the Location table, a named place with a description, to and from LocationDto by copying
 * its id, name and description. The Monitors collection starts empty and is not copied.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("Location")]
    public class Location
    {
        public Location()
        {
            this.Monitors = new List<Monitor>();
        }

        public Location(LocationDto locationDto)
        {
            this.Monitors = new List<Monitor>();
            // A null DTO leaves every field at its default.
            if (locationDto != null)
            {
                this.LocationId = locationDto.LocationId;
                this.LocationName = locationDto.LocationName;
                this.LocDesc = locationDto.LocDesc;
            }
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long LocationId { get; set; }

        /// <summary>
        /// LocationName is unique and at most 200 characters, so two locations cannot share a name.
        /// </summary>
        [StringLength(200)]
        [Index(IsUnique = true)]
        public string LocationName { get; set; }

        public string LocDesc { get; set; }

        public virtual ICollection<Monitor> Monitors { get; set; }

        public LocationDto GetDtoInstance()
        {
            return new LocationDto
            {
                LocationId = LocationId,
                LocationName = LocationName,
                LocDesc = LocDesc
            };
        }
    }
}
