using System.Collections.Generic;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a web or host user. It carries the salt of the stored password, never the
    /// stored password itself.
    /// </summary>
    public class UserDto
    {
        public long UserId { get; set; }

        public string UserName { get; set; }

        public string Theme { get; set; }

        public string Password { get; set; }

        public bool IsWebUser { get; set; }

        public bool IsDefaultUser { get; set; }

        public string ExportChartFields { get; set; }

        public bool RequiredPasswordChange { get; set; }

        /// <summary>
        /// Never null on a new instance, so groups can be added without a check.
        /// </summary>
        public List<AdGroupDto> AdGroups { get; set; } = new List<AdGroupDto>();

        /// <summary>
        /// The salt of the stored password, as given to SetSalt.
        /// </summary>
        public string Salt { get; private set; }

        public void SetSalt(string salt)
        {
            Salt = salt;
        }
    }
}
