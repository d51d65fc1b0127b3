/*
 * Declares HostPc data access with a host-name lookup and a disconnect update.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IHostPcService : IDatabaseService<HostPc>
    {
        HostPc GetByHostName(string hostName);
        /// <summary>
        /// Besides the bool result, the out list hands back the monitors affected for that host.
        /// </summary>
        bool UpdateDisconnectedStatus(string hostName, out List<Monitor> updatedMonitors);
    }
}
