/*
 * Maps a tag row with a unique name and a display name, plus its links to monitors through
 * MonitorTag rows. The conversion to TagDto copies only the three scalar columns.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXVEVO.Displays.CommandEngine.DTO;

#region Namespace
namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("Tag")]
    public class Tag
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long TagId { get; set; }
        /// <summary>
        /// The unique index stops two tags from sharing a unique name, and the 300-character limit
        /// keeps the column indexable.
        /// </summary>
        [StringLength(300)]
        [Index(IsUnique = true)]
        public string TagUniqueName { get; set; }
        public string TagName { get; set; }
        public virtual ICollection<MonitorTag> MonitorTags { get; set; }

        public Tag()
        {            
            // An empty list lets monitor links be added to a new tag at once.
            MonitorTags = new List<MonitorTag>();
        }

        /// <summary>
        ///   Gets the dto instance.
        /// </summary>
        /// <returns>
        ///   <see cref="TagDto" /> instance
        /// </returns>
        public TagDto GetDtoInstance()
        {
            return new TagDto {
                TagId = this.TagId,
                TagUniqueName = this.TagUniqueName,
                TagName = this.TagName
            };
        }
    }
}
#endregion NameSpace
