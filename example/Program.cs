/*
 * Runs the data layer end to end against MySQL. It takes a connection string from the first
 * argument, else the DBLAYER_CONNECTION environment variable, else a local default, and sets it on
 * DbLayerContext before creating any context. One context and one MonitorService over it then
 * serve every step. The steps save two monitors built by NewMonitor, read each back by serial
 * number, run a generic search and print the dashboard counts.
 */
using System;
using System.Collections.Generic;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service;
using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.DbLayer.Example
{
    /// <summary>
    /// Uses the data layer as its caller does: sets the connection string, creates a context and a
    /// service over it, saves two monitors and reads them back.
    /// </summary>
    public static class Program
    {
        private const string DefaultConnectionString =
            "server=127.0.0.1;port=3306;database=dblayer;uid=dblayer;pwd=dblayer";

        public static void Main(string[] args)
        {
            // Since ?: binds looser than ??, the ?? lies wholly in the else branch: an argument
            // wins outright, and only without one is the variable tried, then the default.
            DbLayerContext.DbConnectionString = args.Length > 0 ? args[0] :
                Environment.GetEnvironmentVariable("DBLAYER_CONNECTION") ?? DefaultConnectionString;

            using (var context = new DbLayerContext())
            {
                var monitorService = new MonitorService(context);
                // The out result of Save is discarded. On the 720-hours-a-month scale, 300 hours
                // falls within one month, while 3000 lies above 2160 (three months) but within
                // 4320 (six months).
                monitorService.Save(NewMonitor("EX-1001", "DESK-01", "Lab", DisplayStatus.On, 300), out _);
                monitorService.Save(NewMonitor("EX-1002", "DESK-02", "Office", DisplayStatus.Off, 3000), out _);

                foreach (var serialNumber in new[] { "EX-1001", "EX-1002" })
                {
                    // GetBySerialNumber returns the Monitor model, not the DTO that was saved, so
                    // the printed id comes from the stored row.
                    Print("Read back", monitorService.GetBySerialNumber(serialNumber));
                }

                // Keys are the enum member's number as a string: GenericSearch is the fourth
                // member, so its key is "3".
                var criteria = new Dictionary<string, string>
                {
                    { ((int)MonitorSearchKey.GenericSearch).ToString(), "desk-02" }
                };
                foreach (var monitor in monitorService.GetByCriteria(criteria, "IXVEVO"))
                {
                    Print("Search 'desk-02'", monitor);
                }

                var status = monitorService.GetDashBoardStatus("IXVEVO");
                Console.WriteLine($"Dashboard: IXVEVO monitors {status.Manufacture.HpMonitorCount}, " +
                                  $"on {status.DisplayStatus.OnCount}, off {status.DisplayStatus.OffCount}, " +
                                  $"backlight up to one month {status.BackLightHours.OneMonthCount}, " +
                                  $"up to six months {status.BackLightHours.SixMonthCount}");
            }
        }

        /// <summary>
        /// Related records are given by name only, with no ids. IsValid is set to 1
        /// (IsValidValue.Valid), since the dashboard counts cover valid monitors.
        /// </summary>
        private static MonitorDto NewMonitor(string serialNumber, string machineName, string locationName,
                                             DisplayStatus displayStatus, long backLightHours)
        {
            return new MonitorDto
            {
                SerialNumber = serialNumber,
                Manufacture = "IXVEVO",
                DisplayStatus = displayStatus,
                BackLightHours = backLightHours,
                IsValid = (int)IsValidValue.Valid,
                HostPc = new HostPcDto { MachineName = machineName },
                Location = new LocationDto { LocationName = locationName },
                Model = new ModelDto { ModelName = "E24" },
                Firmware = new FirmwareDto { Version = "1.0", LastUpdate = new DateTime(2026, 1, 1) }
            };
        }

        private static void Print(string title, Monitor monitor)
        {
            // HostPc, Location, Model and Firmware are dereferenced without checks, so the monitor
            // must come with them loaded or this line throws NullReferenceException.
            Console.WriteLine($"{title}: {monitor.SerialNumber} (id {monitor.MonitorId}) on {monitor.HostPc.MachineName}, " +
                              $"{monitor.Location.LocationName}, model {monitor.Model.ModelName}, " +
                              $"firmware {monitor.Firmware.Version}, {monitor.DisplayStatus}, {monitor.BackLightHours} h");
        }
    }
}
