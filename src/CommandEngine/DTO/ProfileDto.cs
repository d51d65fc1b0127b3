/*
 * Holds a profile's id, unique and display names, ProfileType and validity; IsValid is a bool
 * here, unlike the int in MonitorDto.
 */
using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a profile.
    /// </summary>
    public class ProfileDto
    {
        public long ProfileId { get; set; }

        public string ProfileUniqueName { get; set; }

        public string ProfileName { get; set; }

        public ProfileType ProfileType { get; set; }

        public bool IsValid { get; set; }
    }
}
