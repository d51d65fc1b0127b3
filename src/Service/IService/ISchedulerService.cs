/*
 * Declares scheduler data access: per-monitor list, unique-name lookup, save-or-update and
 * deletes.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface ISchedulerService : IDatabaseService<Scheduler>
    {
        List<Scheduler> GetByMonitorId(long monitorId);
        Scheduler GetByUniqueName(string schedulerUniqueName);
        /// <summary>
        /// The out parameter returns the stored scheduler, which may be a different instance from
        /// the one passed in.
        /// </summary>
        bool SaveOrUpdate(Scheduler scheduler, out Scheduler savedScheduler);
        /// <summary>
        /// Delete by unique name, as an alternative to Delete by entity.
        /// </summary>
        bool DeleteByUniqueName(string schedulerUniqueName);
        bool Delete(Scheduler scheduler);
    }
}
