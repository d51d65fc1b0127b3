/*
 * Maps the User table, an account with theme, chart export settings, password and role flags, and
 * converts it to UserDto. The DTO constructor copies the password in. GetDtoInstance does not copy
 * it back; it passes the stored password to CipherHandler and gives the DTO only what
 * GetSaltFromPassword returns. It then adds one AdGroup DTO for each linked group.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.Crypto;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("User")]
    public class User
    {
        public User()
        {
            this.UserPreference = new List<UserPreferences>();
            this.UserAdGroups = new List<UserAdGroup>();

        }

        public User(UserDto userDto)
        {
            // The DTO must be non-null; every field is read without a guard.
            this.UserId = userDto.UserId;
            this.UserName = userDto.UserName;
            this.Theme = userDto.Theme;
            this.Password = userDto.Password;
            this.IsWebUser = userDto.IsWebUser;
            this.IsDefaultUser = userDto.IsDefaultUser;
            this.ExportChartFields = userDto.ExportChartFields;
            this.RequiredPasswordChange = userDto.RequiredPasswordChange;
            this.UserPreference = new List<UserPreferences>();
            this.UserAdGroups = new List<UserAdGroup>();

        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long UserId { get; set; }

        public string UserName { get; set; }

        public string Theme { get; set; }

        public string Password { get; set; }

        public bool IsWebUser { get; set; }

        public bool IsDefaultUser { get; set; }

        public string ExportChartFields { get; set; }

        public bool RequiredPasswordChange { get; set; }

        /// <summary>
        /// UserPreference holds UserPreferences rows and is not carried into the DTO.
        /// </summary>
        public virtual ICollection<UserPreferences> UserPreference { get; set; }

        public virtual ICollection<UserAdGroup> UserAdGroups { get; set; }

        public UserDto GetDtoInstance()
        {
            // Password is not copied into the DTO; the SetSalt call below gives it the only value
            // derived from the password.
            UserDto userDtoInstance = new UserDto()
            {
                UserId = UserId,
                UserName = UserName,
                Theme = Theme,
                IsWebUser = IsWebUser,
                IsDefaultUser = IsDefaultUser,
                ExportChartFields = ExportChartFields,
                RequiredPasswordChange = RequiredPasswordChange
            };
            userDtoInstance.SetSalt(new CipherHandler().GetSaltFromPassword(Password));
            // Links whose AdGroup is null are skipped rather than added as null entries, so the
            // DTO lists only resolved groups.
            foreach (var userAdGroup in this.UserAdGroups)
            {
                if (userAdGroup.AdGroup != null)
                {
                    userDtoInstance.AdGroups.Add(userAdGroup.AdGroup.GetDtoInstance());
                }
            }
            return userDtoInstance;
        }
    }
}
