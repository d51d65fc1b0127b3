using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.Service.IService;
using IXVEVO.Displays.DbLayer.ModelClasses;

#region Namespace
namespace IXVEVO.Displays.DbLayer.Service
{
    /// <summary>
    /// Data access for per-user dashboard chart preferences. All methods share the injected
    /// context, so entities returned here are tracked and later SaveChanges calls persist edits
    /// made to them.
    /// </summary>
    public class UserPreferencesService : IUserPreferencesService
    {
        private readonly DbLayerContext context;

        public UserPreferencesService(DbLayerContext context)
        {
            this.context = context;
        }
        /// <summary>
        ///   Returns all data from the UserPreferences database
        /// </summary>
        /// <returns></returns>
        public List<UserPreferences> GetAll()
        {
            List<UserPreferences> retVar = new List<UserPreferences>();
            // Enumerating the DbSet runs one query for the whole table; the result is a detached
            // list, but the entities in it stay tracked by the context.
            foreach (UserPreferences usersPref in context.UserPreference)
            {
                retVar.Add(usersPref);
            }
            return retVar;
        }

        /// <summary>
        ///   Returns a UserPreferences object with the given UserPreferencesId
        /// </summary>
        /// <param name="id">UserPreferencesId</param>
        /// <returns></returns>
        public UserPreferences GetById(long id)
        {
            UserPreferences retVar = null;
            // Returns null when no row matches; callers must check before use.
            var result = context.UserPreference.Where(x => x.UserPreferencesId == id);
            if (result.Any())
            {
                retVar = result.First();
            }
            return retVar;
        }

        /// <summary>
        ///   Saves up the list of User Preferences to the DB
        /// </summary>
        /// <param name="items"> the list of UserPreferences to save</param>
        /// <returns></returns>
        public bool Save(List<UserPreferences> items)
        {
            // The items are added as new rows, so passing entities that already exist in the table
            // inserts them again instead of updating them. The method always returns true; a
            // failure surfaces as an exception from SaveChanges.
            context.UserPreference.AddRange(items);
            context.SaveChanges();

            return true;
        }

        /// <summary>
        ///   Gets all the List of user preferences by Username
        /// </summary>
        /// <param name="userName"> the username to fetch the data for</param>
        /// <returns></returns>
        public List<UserPreferences> GetByUsername(string userName)
        {
            List<UserPreferences> retVar = new List<UserPreferences>();
            // The null check on User keeps preferences without an owner out of the result. With no
            // match the list is empty, never null.
            var result = context.UserPreference.Where(x => x.User != null && x.User.UserName == userName);
            if (result.Any())
            {
                retVar = result.ToList();
            }
            return retVar;
        }

        /// <summary>
        ///   Gets the user preferences by Chart and UserId
        /// </summary>
        /// <param name="dashChart"> the dash chart enum</param>
        /// <param name="id"> the userId</param>
        /// <returns></returns>
        public UserPreferences GetByChartAndUserId(Displays.Enum.DashChart dashChart, long id)
        {
            UserPreferences retVar = null;
            // Only the first match is returned, so if a user has several rows for the same chart,
            // the others are ignored here.
            var result = context.UserPreference.Where(x => x.DashChart == dashChart && x.User != null && x.User.UserId == id);
            if (result.Any())
            {
                retVar = result.First();
            }
            return retVar;
        }

        /// <summary>
        ///   Saves or updates the user preferences
        /// </summary>
        /// <param name="userPreferences"> the UserPreferences dto to save or update</param>
        /// <returns></returns>
        public bool SaveOrUpdate(UserPreferencesDto userPreferences)
        {
            UserPreferences userPref = null;
            if (userPreferences != null)
            {
                // Lookup order: an explicit preference id wins; otherwise the pair of user id and
                // chart is used, so one row per chart per user is updated rather than duplicated.
                // With neither, a new row is always created.
                if (userPreferences.UserPreferencesId > 0)
                {
                    userPref = GetById(userPreferences.UserPreferencesId);
                }
                else if (userPreferences.User?.UserId > 0)
                {
                    userPref = GetByChartAndUserId(userPreferences.DashChart, userPreferences.User.UserId);
                }
                if (userPref == null)
                {
                    userPref = new UserPreferences();
                    // The new entity is added to the context before its fields are set, so the
                    // single SaveChanges below inserts it with the copied values.
                    context.UserPreference.Add(userPref);
                }

                if (userPreferences.User != null)
                {
                    IUserService userService = new UserService(context);
                    // The user is reloaded from the context rather than taken from the DTO, so the
                    // preference points at a tracked entity. If the lookup finds nothing, User
                    // becomes null.
                    if (userPreferences.User.UserId > 0)
                    {
                        userPref.User = userService.GetById(userPreferences.User.UserId);
                    }
                    else if (userPreferences.User.UserName != string.Empty)
                    {
                        userPref.User = userService.GetWebUserByUserName(userPreferences.User.UserName);
                    }
                }
                userPref.ChartOrderNo = userPreferences.ChartOrderNo;
                userPref.ChartType = userPreferences.ChartType;
                userPref.DashChart = userPreferences.DashChart;
                userPref.IsVisible = userPreferences.IsVisible;
                // Returns true even when the DTO is null and nothing was saved.
                context.SaveChanges();
            }
            return true;
        }

        /// <summary>
        /// Gets the default user preferences.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>List&lt;UserPreferences&gt;.</returns>
        public List<UserPreferences> GetDefaultUserPreferences(User user)
        {
            List<UserPreferences> userPreferences = new List<UserPreferences>();
            IDashChartSupportedTypeService dashChartSupportedTypeService = new DashChartSupportedTypeService(context);
            List<DashChartSupportedType> defaultDashChartSupportedTypes = dashChartSupportedTypeService.GetAllDefaultDashChartSupportedTypes();
            int count = 0;
            foreach (DashChartSupportedType item in defaultDashChartSupportedTypes)
            {
                UserPreferences userPreference = new UserPreferences
                {
                    ChartOrderNo = ++count,
                    ChartType = item.ChartType,
                    DashChart = item.DashChart,
                    IsVisible = 1,
                    User = user
                };
                userPreferences.Add(userPreference);
            }
            return userPreferences;
        }
    }
}
#endregion Namespace
