/*
 * Manages scheduler entries in the Schedulers set of a shared DbLayerContext, found by
 * SchedulerId, by SchedulerUniqueName or by MonitorId. SaveOrUpdate upserts on the unique name and
 * copies the timing and power fields. It also links the entry to a monitor found by serial number,
 * through a MonitorService built on this same context, so the assigned monitor entity belongs to
 * the context that saves the scheduler. Writes commit at once with SaveChanges; lookups return
 * null or an empty list when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class SchedulerService : ISchedulerService
    {
        private readonly DbLayerContext context;

        public SchedulerService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<Scheduler> GetAll()
        {
            var result = new List<Scheduler>();

            foreach (var item in this.context.Schedulers)
            {
                result.Add(item);
            }

            return result;
        }

        public Scheduler GetById(long id)
        {
            Scheduler scheduler = null;
            var list = this.context.Schedulers.Where(x => x.SchedulerId == id);
            if (list.Any())
            {
                scheduler = list.First();
            }

            return scheduler;
        }

        public bool Save(List<Scheduler> items)
        {
            context.Schedulers.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Collects every scheduler attached to the monitor; an unknown id gives an empty list.
        /// </summary>
        public List<Scheduler> GetByMonitorId(long monitorId)
        {
            var result = new List<Scheduler>();
            var list = this.context.Schedulers.Where(scheduler => scheduler.MonitorId == monitorId);

            if (list.Any())
            {
                result.AddRange(list);
            }

            return result;
        }

        /// <summary>
        /// Compares the unique name exactly and returns the first hit, or null.
        /// </summary>
        public Scheduler GetByUniqueName(string schedulerUniqueName)
        {
            Scheduler savedScheduler = null;
            var list = this.context.Schedulers.Where(selectScheduler => selectScheduler.SchedulerUniqueName == schedulerUniqueName);
            if (list.Any())
            {
                savedScheduler = list.First();
            }

            return savedScheduler;
        }

        /// <summary>
        /// A null, empty or whitespace unique name skips the lookup, so a new row is always added
        /// for it. The unique name is set only on creation, and an existing row keeps its own.
        /// savedScheduler stays null and the result is false only when scheduler is null.
        /// </summary>
        public bool SaveOrUpdate(Scheduler scheduler, out Scheduler savedScheduler)
        {
            Scheduler tempScheduler = null;
            savedScheduler = null;

            var isSaved = false;
            if (scheduler != null)
            {
                if (!string.IsNullOrWhiteSpace(scheduler.SchedulerUniqueName))
                {
                    tempScheduler = GetByUniqueName(scheduler.SchedulerUniqueName);
                }

                if (tempScheduler == null)
                {
                    tempScheduler = new Scheduler()
                    {
                        SchedulerUniqueName = scheduler.SchedulerUniqueName,
                    };
                    context.Schedulers.Add(tempScheduler);
                }

                tempScheduler.DaysOfWeek = scheduler.DaysOfWeek;
                tempScheduler.EndDate = scheduler.EndDate;
                tempScheduler.IsEndDateNone = scheduler.IsEndDateNone;
                tempScheduler.StartTime = scheduler.StartTime;
                tempScheduler.PowerOption = scheduler.PowerOption;
                tempScheduler.OccursType = scheduler.OccursType;
                // The monitor link changes only when the incoming Monitor's serial number matches
                // a stored monitor. Otherwise the current Monitor and MonitorId are left as they
                // were, so this method never clears an existing link.
                if (scheduler.Monitor != null)
                {
                    IMonitorService monitorService = new MonitorService(this.context);
                    var savedMonitor = monitorService.GetBySerialNumber(scheduler.Monitor.SerialNumber);
                    if (savedMonitor != null)
                    {
                        tempScheduler.Monitor = savedMonitor;
                        tempScheduler.MonitorId = savedMonitor.MonitorId;
                    }
                }

                context.SaveChanges();
                savedScheduler = tempScheduler;
                isSaved = true;
            }

            return isSaved;
        }

        /// <summary>
        /// Removes only the first row with this name and reports whether one existed.
        /// </summary>
        public bool DeleteByUniqueName(string schedulerUniqueName)
        {
            var isDeleted = false;
            var list = this.context.Schedulers.Where(selectScheduler => selectScheduler.SchedulerUniqueName == schedulerUniqueName);
            if (list.Any())
            {
                this.context.Schedulers.Remove(list.First());
                this.context.SaveChanges();
                isDeleted = true;
            }

            return isDeleted;
        }

        /// <summary>
        /// Only a positive SchedulerId is used for the lookup; the unique name on the argument is
        /// ignored here.
        /// </summary>
        public bool Delete(Scheduler scheduler)
        {
            bool isDeleted = false;
            Scheduler tempScheduler = null;

            if (scheduler != null)
            {
                if (scheduler.SchedulerId > 0)
                {
                    tempScheduler = this.GetById(scheduler.SchedulerId);
                }

                if (tempScheduler != null)
                {
                    this.context.Schedulers.Remove(tempScheduler);
                    this.context.SaveChanges();
                    isDeleted = true;
                }
            }

            return isDeleted;
        }
    }
}
