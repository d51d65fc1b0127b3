/*
 * Declares two groups of user operations: host users saved with their AD groups, and web users
 * with save, delete, list and credential checks.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IUserService : IDatabaseService<User>
    {
        User GetHostUserByUserName(string userName);
        /// <summary>
        /// Saves a host user by name together with the given AD groups.
        /// </summary>
        bool SaveHostUserByUserName(string userName, List<AdGroup> adGroups);
        List<User> GetAllActiveDirectoryUsers();
        bool SaveOrUpdateWebUser(User user);
        bool DeleteWebUserByUsername(string userName);
        List<User> GetAllWebUser();
        User GetWebUserByUserName(string userName);
        /// <summary>
        /// Takes the password already hashed, so the comparison is made against a hash, not plain
        /// text.
        /// </summary>
        bool ValidateWebUserCredential(string userName, string hashPassword);
    }
}
