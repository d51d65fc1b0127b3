/*
 * Reads and inserts HostPc rows, finds a host by its machine name, and marks all monitors of a
 * host as stopped when that host disconnects. It works on a caller-supplied DbLayerContext and
 * relies on the context's lazy loading to reach a host's monitors.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    
    public class HostPcService : IHostPcService
    {

        private readonly DbLayerContext context;

        public HostPcService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<HostPc> GetAll()
        {
            var resultList = new List<HostPc>();
            foreach (var hostPc in context.HostPcs)
            {
                resultList.Add(hostPc);
            }

            return resultList;
        }

        /// <summary>
        /// hostName is compared with MachineName, and null is returned when no host has that name.
        /// </summary>
        public HostPc GetByHostName(string hostName)
        {
            HostPc result = null;
            var query = context.HostPcs.Where(x => x.MachineName == hostName);
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }

        public HostPc GetById(long id)
        {
            HostPc result = null;
            var query = context.HostPcs.Where(x => x.HostPcId == id);
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }

        public bool Save(List<HostPc> items)
        {
            context.HostPcs.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Returns true only when the host exists and has at least one monitor. updatedMonitors is
        /// never null and is empty when the host is unknown.
        /// </summary>
        public bool UpdateDisconnectedStatus(string hostName, out List<Monitor> updatedMonitors)
        {
            var result = false;
            var hostPc = GetByHostName(hostName);
            updatedMonitors = new List<Monitor>();

            if (hostPc != null)
            {
                foreach (var monitor in hostPc.Monitors)
                {
                    monitor.DisplayStatus = Displays.Enum.DisplayStatus.Stopped;
                    updatedMonitors.Add(monitor);
                    result = true;
                }
                // Commits every status change in one call, even when the host had no monitors.
                context.SaveChanges();
            }

            return result;
        }
        
    }
}
