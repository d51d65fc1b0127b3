/*
 * Declares per-user dashboard chart preferences: lookup by chart and user id, save-or-update,
 * per-username list and defaults.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.Enum;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IUserPreferencesService : IDatabaseService<UserPreferences>
    {
        /// <summary>
        /// Finds one preference from a DashChart value and a user id together.
        /// </summary>
        UserPreferences GetByChartAndUserId(DashChart dashChart, long id);
        /// <summary>
        /// Takes a DTO, so mapping to the entity happens inside the implementation.
        /// </summary>
        bool SaveOrUpdate(UserPreferencesDto userPreferences);
        List<UserPreferences> GetByUsername(string userName);
        /// <summary>
        /// Takes the whole User rather than an id, and returns a list of preferences.
        /// </summary>
        List<UserPreferences> GetDefaultUserPreferences(User user);
    }
}
