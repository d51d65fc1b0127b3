/*
 * Declares monitor data access: lookup by serial number, save from a DTO, a dashboard summary,
 * filtered search and delete.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.CommandEngine.DTO.DashBoardStatus;
using IXVEVO.Displays.DbLayer.ModelClasses;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IMonitorService : IDatabaseService<Monitor>
    {
        Monitor GetBySerialNumber(string serialNumber);
        /// <summary>
        /// The out parameter returns the stored entity, so callers can use it without a second
        /// lookup.
        /// </summary>
        bool Save(MonitorDto monitorDto, out Monitor savedMonitor);
        /// <summary>
        /// hpManufactureNames is one string that scopes the status summary, as it also does in
        /// GetByCriteria.
        /// </summary>
        DashBoardStatusDto GetDashBoardStatus(string hpManufactureNames);
        /// <summary>
        /// Filters come as string key/value pairs, and the implementation decides which keys it
        /// honours.
        /// </summary>
        List<Monitor> GetByCriteria(Dictionary<string, string> criteria, string hpManufactureNames);
        bool Delete(Monitor monitor);
    }
}
