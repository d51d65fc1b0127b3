/*
 * Declares monitor-profile link storage with single save, whole-profile delete and single delete.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IMonitorProfileService : IDatabaseService<MonitorProfile>
    {
        bool Save(MonitorProfile monitorProfile);
        /// <summary>
        /// Removes every link that points at the given profile id.
        /// </summary>
        bool DeleteByProfile(long profileId);
        bool Delete(MonitorProfile monitorProfile);
    }
}
