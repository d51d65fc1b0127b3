/*
 * Persists on-board monitor records in the OnBoardMonitors set of a shared DbLayerContext, found
 * either by OnBoardMonitorsId or by SerialNumber. SaveOrUpdateOnBoardMonitor uses the
 * serial-number lookup to choose between updating an existing row and adding a new one. Delete
 * tries the id first and the serial number second. Every write commits immediately with
 * SaveChanges.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class OnBoardMonitorService : IOnBoardMonitorService
    {
        private readonly DbLayerContext context;

        public OnBoardMonitorService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<OnBoardMonitor> GetAll()
        {
            var result = new List<OnBoardMonitor>();

            foreach (var item in this.context.OnBoardMonitors)
            {
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// A missing id gives null rather than an exception.
        /// </summary>
        public OnBoardMonitor GetById(long id)
        {
            OnBoardMonitor onboardMonitor = null;
            var list = this.context.OnBoardMonitors.Where(x => x.OnBoardMonitorsId == id);
            if (list.Any())
            {
                onboardMonitor = list.First();
            }

            return onboardMonitor;
        }

        public bool Save(List<OnBoardMonitor> items)
        {
            context.OnBoardMonitors.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Serial numbers are compared exactly; if several rows share one, the first row the query
        /// returns is used.
        /// </summary>
        public OnBoardMonitor GetBySerialNumber(string serialNumber)
        {
            OnBoardMonitor onboardMonitor = null;
            var list = this.context.OnBoardMonitors.Where(x => x.SerialNumber == serialNumber);
            if (list.Any())
            {
                onboardMonitor = list.First();
            }

            return onboardMonitor;
        }

        /// <summary>
        /// An empty or null serial number skips the lookup, so such input always adds a new row.
        /// The new entity is added to the context before its fields are set. The same four fields
        /// are copied for insert and update, and the incoming object itself is never attached.
        /// Returns false only for a null argument.
        /// </summary>
        public bool SaveOrUpdateOnBoardMonitor(OnBoardMonitor onBoardMonitor)
        {
            OnBoardMonitor savedOnBoardMonitor = null;
            var isSaved = false;
            if (onBoardMonitor != null)
            {
                if (!string.IsNullOrEmpty(onBoardMonitor.SerialNumber))
                {
                    savedOnBoardMonitor = this.GetBySerialNumber(onBoardMonitor.SerialNumber);
                }

                if (savedOnBoardMonitor == null)
                {
                    savedOnBoardMonitor = new OnBoardMonitor();
                    this.context.OnBoardMonitors.Add(savedOnBoardMonitor);
                }

                savedOnBoardMonitor.DisplayStatus = onBoardMonitor.DisplayStatus;
                savedOnBoardMonitor.Manufacture = onBoardMonitor.Manufacture;
                savedOnBoardMonitor.ModelName = onBoardMonitor.ModelName;
                savedOnBoardMonitor.SerialNumber = onBoardMonitor.SerialNumber;
                this.context.SaveChanges();
                isSaved = true;
            }

            return isSaved;
        }

        /// <summary>
        /// Uses the id when it is positive and falls back to the serial number only otherwise. For
        /// example, id 0 with serial number "A1" deletes the row found by that serial number.
        /// Returns false when neither key yields a row.
        /// </summary>
        public bool Delete(OnBoardMonitor onBoardMonitor)
        {
            bool isDeleted = false;
            OnBoardMonitor tempOnBoardMonitor = null;

            if (onBoardMonitor != null)
            {
                if (onBoardMonitor.OnBoardMonitorsId > 0)
                {
                    tempOnBoardMonitor = this.GetById(onBoardMonitor.OnBoardMonitorsId);
                }
                else if (!string.IsNullOrEmpty(onBoardMonitor.SerialNumber))
                {
                    tempOnBoardMonitor = this.GetBySerialNumber(onBoardMonitor.SerialNumber);
                }

                if (tempOnBoardMonitor != null)
                {
                    this.context.OnBoardMonitors.Remove(tempOnBoardMonitor);
                    this.context.SaveChanges();
                    isDeleted = true;
                }
            }

            return isDeleted;
        }
    }
}
