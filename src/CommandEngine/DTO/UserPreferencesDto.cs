using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of one dashboard chart preference of a user.
    /// </summary>
    public class UserPreferencesDto
    {
        public long UserPreferencesId { get; set; }

        public UserDto User { get; set; }

        public DashChart DashChart { get; set; }

        public ChartType ChartType { get; set; }

        public int ChartOrderNo { get; set; }

        public int IsVisible { get; set; }
    }
}
