/*
 * Declares monitor-tag link storage, with lookups and deletes by tag, by monitor and tag, or by
 * entity.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IMonitorTagService : IDatabaseService<MonitorTag>
    {
        bool Save(MonitorTag monitorTag);
        bool DeleteByTag(long tagId);
        MonitorTag GetByMonitorAndTag(long monitorId, long tagId);
        List<MonitorTag> GetByTagId(long tagId);
        /// <summary>
        /// Removes one link found by both ids, whereas DeleteByTag removes every link for the tag.
        /// </summary>
        bool DeleteByMonitorAndTag(long monitorId, long tagId);
        bool Delete(MonitorTag monitorTag);
    }
}
