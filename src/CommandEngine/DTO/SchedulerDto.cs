/*
 * Describes one power schedule of a monitor as plain properties: its start time, the DaysOfWeek it
 * runs on, how it recurs, its end and the power option applied.
 */
using System;
using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a power schedule.
    /// </summary>
    public class SchedulerDto
    {
        public long SchedulerId { get; set; }

        public MonitorDto Monitor { get; set; }

        public string SchedulerUniqueName { get; set; }

        public DateTime StartTime { get; set; }

        public DaysOfWeek DaysOfWeek { get; set; }

        public bool IsEndDateNone { get; set; }

        /// <summary>
        /// Nullable, unlike StartTime; nothing in this class ties its value to IsEndDateNone.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public SubVcpFunction PowerOption { get; set; }

        public OccursType OccursType { get; set; }
    }
}
