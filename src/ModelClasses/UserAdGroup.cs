/*
 * Maps the UserAdGroup join table, which links a User to an AdGroup through nullable foreign keys;
 * User.GetDtoInstance reads AdGroup from these rows.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("UserAdGroup")]
    public class UserAdGroup
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long UserAdGroupId { get; set; }
        public long? UserId { get; set; }
        public virtual User User { get; set; }
        public long? AdGroupId { get; set; }
        public virtual AdGroup AdGroup { get; set; }

    }
}
