/*
 * Maps the Scheduler table, a power-option schedule for one monitor, to and from SchedulerDto. A
 * schedule holds a start time, weekdays, a recurrence type and an optional end date. The DTO
 * constructor attaches only a stub Monitor, while GetDtoInstance expands the full monitor graph.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXVEVO.Displays.CommandEngine.DTO;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("Scheduler")]
    public class Scheduler
    {
        public Scheduler()
        {
            
        }

        public Scheduler(SchedulerDto schedulerDto)
        {
            // The DTO is read without a null guard, so callers must pass a non-null one.
            this.SchedulerId = schedulerDto.SchedulerId;
            if (schedulerDto.Monitor != null)
            {
                // Only SerialNumber and MonitorId go into a new Monitor, so no host, location,
                // firmware, model or features are built. The MonitorId foreign key on this
                // schedule itself stays unset.
                this.Monitor = new Monitor()
                {
                    SerialNumber = schedulerDto.Monitor.SerialNumber,
                    MonitorId = schedulerDto.Monitor.MonitorId
                };
            }

            this.SchedulerUniqueName = schedulerDto.SchedulerUniqueName;
            this.StartTime = schedulerDto.StartTime;
            this.DaysOfWeek = schedulerDto.DaysOfWeek;
            this.IsEndDateNone = schedulerDto.IsEndDateNone;
            this.EndDate = schedulerDto.EndDate;
            this.PowerOption = schedulerDto.PowerOption;
            this.OccursType = schedulerDto.OccursType;

        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long SchedulerId { get; set; }

        public long? MonitorId { get; set; }

        public virtual Monitor Monitor { get; set; }

        public string SchedulerUniqueName { get; set; }

        public DateTime StartTime { get; set; }

        public Enum.DaysOfWeek DaysOfWeek { get; set; }

        /// <summary>
        /// IsEndDateNone and EndDate are copied as given in both directions; neither is derived
        /// from the other here.
        /// </summary>
        public bool IsEndDateNone { get; set; }

        public DateTime? EndDate { get; set; }

        public Enum.SubVcpFunction PowerOption { get; set; }

        public Enum.OccursType OccursType { get; set; }

        /// <summary>
        /// A null Monitor maps to a null DTO.Monitor.
        /// </summary>
        public SchedulerDto GetDtoInstance()
        {
            return new SchedulerDto
            {
                SchedulerId = SchedulerId,
                Monitor = Monitor?.GetDtoInstance(),
                SchedulerUniqueName = SchedulerUniqueName,
                StartTime = StartTime,
                DaysOfWeek = DaysOfWeek,
                IsEndDateNone = IsEndDateNone,
                EndDate = EndDate,
                PowerOption = PowerOption,
                OccursType = OccursType
            };
        }
    }
}
