/*
 * Maps a row of the AdGroup table, holds the group's links to users, and copies its scalar columns
 * into an AdGroupDto. UserService looks groups up by their unique name before linking them to a
 * user.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXVEVO.Displays.CommandEngine.DTO;

#region Namespace
namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("AdGroup")]
    public class AdGroup
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long AdGroupId { get; set; }

        /// <summary>
        /// The 300-character bound keeps the column indexable, and the unique index rejects a
        /// second group with the same unique name.
        /// </summary>
        [StringLength(300)]
        [Index(IsUnique = true)]
        public string GroupUniqueName { get; set; }
        public string GroupFriendlyName { get; set; }
        public string GroupDescription { get; set; }
        public virtual ICollection<UserAdGroup> UserAdGroups { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdGroup"/> class.
        /// </summary>
        public AdGroup()
        {
            // Starting with an empty list lets user links be added to a new group right away.
            UserAdGroups = new List<UserAdGroup>();
        }

        /// <summary>
        ///   Gets the dto instance.
        /// </summary>
        /// <returns>
        ///   <see cref="AdGroupDto" /> instance
        /// </returns>
        public AdGroupDto GetDtoInstance()
        {
            // Only the four scalar columns are copied, so the user links are not part of the DTO.
            return new AdGroupDto
            {
                AdGroupId = this.AdGroupId,
                GroupUniqueName = this.GroupUniqueName,
                GroupFriendlyName = this.GroupFriendlyName,
                GroupDescription = this.GroupDescription
            };
        }
    }
}
#endregion NameSpace
