/*
 * Declares data access for links between a monitor and a feature, each found by the two ids
 * together.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IMonitorFeatureService : IDatabaseService<MonitorFeature>
    {
        MonitorFeature GetByMonitorAndFeature(long monitorId, long featureId);
        /// <summary>
        /// Deletes by entity, not by id.
        /// </summary>
        bool Delete(MonitorFeature monitorFeature);
    }
}
