/*
 * Maps the UserPreferences table, one dashboard chart setting for a user: which chart, its type,
 * its order and its visibility. Each row converts to UserPreferencesDto.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("UserPreferences")]
    public class UserPreferences
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long UserPreferencesId { get; set; }

        public long? UserId { get; set; }

        public virtual User User { get; set; }

        public virtual Enum.DashChart DashChart { get; set; }

        public virtual Enum.ChartType ChartType { get; set; }

        public int? ChartOrderNo { get; set; }

        public int? IsVisible { get; set; }


        public UserPreferencesDto GetDtoInstance()
        {

            // A null ChartOrderNo or IsVisible becomes 0 in the DTO, so a row with no saved order
            // sorts as 0. The user is expanded through User.GetDtoInstance, salt included.
            return new UserPreferencesDto
            {
                UserPreferencesId = UserPreferencesId,
                User = User?.GetDtoInstance(),
                DashChart = DashChart,
                ChartType = ChartType,
                ChartOrderNo = ChartOrderNo ?? 0,
                IsVisible = IsVisible ?? 0
            };
        }
    }
}
