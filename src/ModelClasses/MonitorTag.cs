/*
 * Links one Monitor to one Tag as a join row. Both foreign keys are nullable, so a row may point
 * at only one side, or at neither.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

#region Namespace
namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("MonitorTag")]
    public class MonitorTag
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long MonitorTagId { get; set; }

        public long? MonitorId { get; set; }
        public virtual Monitor Monitor { get; set; }
        public long? TagId { get; set; }
        public virtual Tag Tag { get; set; }
    }
}
#endregion NameSpace
