/*
 * Maps the MonitorProfile join table, which pairs a Monitor with a Profile through two nullable
 * foreign keys and their navigations. It has no DTO conversion of its own.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("MonitorProfile")]
    public class MonitorProfile
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long MonitorProfileId { get; set; }

        public long? MonitorId { get; set; }

        public virtual Monitor Monitor { get; set; }

        public long? ProfileId { get; set; }

        public virtual Profile Profile { get; set; }
    }
}
