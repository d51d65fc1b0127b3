#region Namespaces
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.Crypto;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

#endregion Namespaces

namespace IXVEVO.Displays.DbLayer.Service
{
    /// <summary>
    /// Class UserService.
    /// Implements the <see cref="IXVEVO.Displays.DbLayer.Service.IService.IUserService" />
    /// Implements the <see cref="IXVEVO.Displays.DbLayer.Service.IService.IDatabaseService&lt;IXVEVO.Displays.DbLayer.ModelClasses.User&gt;" />
    /// </summary>
    /// <seealso cref="IXVEVO.Displays.DbLayer.Service.IService.IUserService" />
    /// <seealso cref="IXVEVO.Displays.DbLayer.Service.IService.IDatabaseService&lt;IXVEVO.Displays.DbLayer.ModelClasses.User&gt;" />
    public class UserService : IUserService
    {
        private readonly DbLayerContext context;
        private readonly CipherHandler cipherHandler;

        public UserService(DbLayerContext context)
        {
            this.context = context;
            cipherHandler = new CipherHandler();
        }
        /// <summary>
        ///   Returns all data from the Users database
        /// </summary>
        /// <returns></returns>
        public List<User> GetAll()
        {
            List<User> retVar = new List<User>();
            foreach (User user in context.Users)
            {
                retVar.Add(user);
            }
            return retVar;
        }

        /// <summary>
        ///   Returns a User object with the given UserId
        /// </summary>
        /// <param name="id">UserId</param>
        /// <returns></returns>
        public User GetById(long id)
        {
            User retVar = null;
            var result = context.Users.Where(x => x.UserId == id);
            if (result.Any())
            {
                retVar = result.First();
            }
            return retVar;
        }

        /// <summary>
        ///   Saves up the list of Users to the Users table
        /// </summary>
        /// <param name="items"> the list of Users to save</param>
        /// <returns></returns>
        public bool Save(List<User> items)
        {
            context.Users.AddRange(items);
            context.SaveChanges();

            return true;
        }

        /// <summary>
        ///   Gets the host user by it's unique username . The host users are all users which are not web users.
        /// </summary>
        /// <param name="userName"> the username to get the host user against</param>
        /// <returns></returns>
        public User GetHostUserByUserName(string userName)
        {
            User retVar = null;
            // Only host users match, so a web user with the same name is never returned here.
            var result = context.Users.Where(x => x.UserName == userName && x.IsWebUser == false);
            if (result.Any())
            {
                retVar = result.First();
            }
            return retVar;
        }
        /// <summary>
        /// Saves the host user by user name.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="adGroups">The ad groups.</param>
        /// <returns>true if success else false.</returns>
        public bool SaveHostUserByUserName(string userName, List<AdGroup> adGroups)
        {
            User retVar = null;
            IAdGroupService adGroupService = new AdGroupService(context);
            IUserAdGroupService userAdGroupService = new UserAdGroupService(context);
            List<long> activeUserAdGroupIds = new List<long>();
            var result = context.Users.Where(x => x.UserName == userName && x.IsWebUser == false);
            if (result.Any())
            {
                retVar = result.First();
            }
            if (retVar == null)
            {
                // A new host user gets a fixed salted password, and no default chart preferences
                // are created for it.
                retVar = new User
                {
                    IsWebUser = false,// setting it false since it would be a host user
                    Password = cipherHandler.EncodePasswordWithSalt("12345"),//setting default password
                    UserName = userName,
                    IsDefaultUser = false
                };
            }
            foreach (var adGroup in adGroups)
            {
                var adg = adGroupService.GetByGroupUniqueName(adGroup.GroupUniqueName);
                if (adg != null)
                {
                    adg.GroupDescription = adGroup.GroupDescription;
                    adg.GroupFriendlyName = adGroup.GroupFriendlyName;
                }
                else
                {
                    // An unknown group is used as passed in; adding it through the link below
                    // makes EF insert it with the user on save.
                    adg = adGroup;
                }
                UserAdGroup userAdGroup = null;
                // Existing links can only be looked up when both user and group already have
                // database ids; for a new user or group a new link is always made.
                if (retVar.UserId > 0 && adg.AdGroupId > 0)
                {
                    userAdGroup = userAdGroupService.GetByUserAndGroup(retVar.UserId, adg.AdGroupId);
                    if (userAdGroup != null)
                    {
                        // Records links that still hold so that stale links can be removed after
                        // the loop.
                        activeUserAdGroupIds.Add(userAdGroup.UserAdGroupId);//stored to remove later
                    }
                }
                if (userAdGroup == null)
                {
                    userAdGroup = new UserAdGroup
                    {
                        User = retVar,
                        AdGroup = adg
                    };
                    retVar.UserAdGroups.Add(userAdGroup);
                }
            }
            // A user id of 0 means the user was built above and has not been saved yet.
            if (retVar.UserId == 0)//if the user is newly added
            {
                context.Users.Add(retVar);
            }
            // Stale links of a stored user are pruned, also when none of the passed groups matched
            // a stored link or the group list is empty.
            if (retVar.UserId > 0)
            {
                // Unsaved links have id 0 and are excluded so the ones just created are kept.
                var userAdGroupsToRemove = retVar.UserAdGroups.Where(x => x.UserAdGroupId > 0 && !activeUserAdGroupIds.Contains(x.UserAdGroupId)).ToList();
                if (userAdGroupsToRemove.Any())
                {
                    context.UserAdGroups.RemoveRange(userAdGroupsToRemove);
                }
            }
            context.SaveChanges();
            return true;
        }
        /// <summary>
        /// Gets all active directory users.
        /// </summary>
        /// <returns>List&lt;User&gt;.</returns>
        public List<User> GetAllActiveDirectoryUsers()
        {
            List<User> retVar = new List<User>();
            // The inner join keeps only host users that have at least one group link. Distinct
            // removes repeats from users with several groups.
            var result = context.Users
                .Join(context.UserAdGroups,
                    user => user.UserId,
                    userAdGroup => userAdGroup.UserId,
                    (user, userAdGroup) => new { user, userAdGroup })
                .Where(x => x.user.IsWebUser == false)
                .Select(h => h.user);
            if (result.Any())
            {
                retVar = result.Distinct().ToList();
            }
            return retVar;
        }

        /// <summary>
        ///   Saves or updates the controller user
        /// </summary>
        /// <param name="user"> the user to update or save</param>
        /// <returns></returns>
        public bool SaveOrUpdateWebUser(User user)
        {
            User userDb = null;
            bool retVar = false;
            if (user != null)
            {
                if (!string.IsNullOrWhiteSpace(user.UserName))
                {
                    userDb = GetWebUserByUserName(user.UserName);
                }
                if (userDb == null)
                {
                    userDb = new User();
                    context.Users.Add(userDb);
                    userDb.UserName = user.UserName;
                    IUserPreferencesService userPreferencesService = new UserPreferencesService(context);
                    userDb.UserPreference = userPreferencesService.GetDefaultUserPreferences(userDb);
                }

                // A blank password leaves the stored one unchanged, so updates may omit it. The
                // value is stored as given, without hashing here.
                if (!string.IsNullOrWhiteSpace(user.Password))
                {
                    userDb.Password = user.Password;
                }

                userDb.Theme = user.Theme;
                // IsWebUser is copied from the input, so saving with it false turns the record
                // into a host user, and later web-user lookups no longer find it.
                userDb.IsWebUser = user.IsWebUser;
                userDb.IsDefaultUser = user.IsDefaultUser;
                userDb.ExportChartFields = user.ExportChartFields;
                userDb.RequiredPasswordChange = user.RequiredPasswordChange;
                context.SaveChanges();
                retVar = true;
            }
            return retVar;
        }

        /// <summary>
        ///   Deletes a user Web user
        /// </summary>
        /// <param name="userName"> the username to be deleted</param>
        /// <returns></returns>
        public bool DeleteWebUserByUsername(string userName)
        {
            bool retVar = false;
            var user = GetWebUserByUserName(userName);
            if (user != null)
            {
                // Preferences are removed first in the same save, so deleting the user does not
                // leave rows pointing at it.
                List<UserPreferences> userPref = new UserPreferencesService(context).GetByUsername(user.UserName);
                if (userPref.Count > 0)
                {
                    context.UserPreference.RemoveRange(userPref);
                }
                context.Users.Remove(user);
                context.SaveChanges();
                retVar = true;
            }
            return retVar;
        }

        /// <summary>
        /// Gets the web user by username.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>The User</returns>
        public User GetWebUserByUserName(string userName)
        {
            User retVar = null;
            var result = context.Users.Where(x => x.UserName == userName && x.IsWebUser);
            if (result.Any())
            {
                retVar = result.First();
            }
            return retVar;
        }

        /// <summary>
        ///   Returns all controller Users (DisplayUser is the WebUser)
        /// </summary>
        /// <returns></returns>
        public List<User> GetAllWebUser()
        {
            var retVar = new List<User>();
            var result = context.Users.Where(user => user.IsWebUser);
            if (result.Any())
            {
                retVar = result.ToList();
            }
            return retVar;
        }

        /// <summary>
        /// Validates the web user credential.
        /// </summary>
        /// <param name="userName"> the userName</param>
        /// <param name="hashPassword"> the password</param>
        /// <returns>true if the user is valid else false</returns>
        public bool ValidateWebUserCredential(string userName, string hashPassword)
        {
            // The password is compared as stored, so the caller must pass the value in the same
            // hashed form used when it was saved.
            return context.Users.Any(x => x.UserName == userName && x.Password == hashPassword && x.IsWebUser);
        }
    }
}
