/*
 * Tests SchedulerService, OnBoardMonitorService and TransferStatusService. Each service saves by a
 * key (unique name, serial number, or serial number with transfer type), updates the row that
 * already has that key, and then finds and deletes rows by that key or by id. Writes and reads run
 * in separate contexts, so the checks see stored rows. Schedulers find their monitor by serial
 * number, and transfer statuses are matched on serial number, transfer type and, optionally,
 * TransferTypeId.
 */
using System;
using System.Collections.Generic;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service;
using IXVEVO.Displays.Enum;
using Xunit;
using static IXVEVO.Displays.DbLayer.Tests.TestDatabase;

namespace IXVEVO.Displays.DbLayer.Tests
{
    public class ScheduleAndTransferTests
    {
        [Fact]
        public void SchedulerUpsertsByUniqueNameAndFindsTheMonitorBySerialNumber()
        {
            var serialNumber = Unique("SN");
            var uniqueName = Unique("Scheduler");
            var start = new DateTime(2026, 12, 1, 8, 30, 0);
            using (var context = NewContext())
            {
                // The scheduler below finds this monitor only through its serial number.
                new MonitorService(context).Save(Monitor(serialNumber, Unique("PC")), out _);
                var service = new SchedulerService(context);
                Assert.True(service.SaveOrUpdate(new Scheduler
                {
                    SchedulerUniqueName = uniqueName,
                    Monitor = new Monitor { SerialNumber = serialNumber },
                    StartTime = start
                }, out var first));
                // This save reuses the unique name with an unknown serial number, so the row is
                // updated in place. The check after reload shows the row keeps the monitor from
                // the first save while taking the new start time and end date.
                Assert.True(service.SaveOrUpdate(new Scheduler
                {
                    SchedulerUniqueName = uniqueName,
                    Monitor = new Monitor { SerialNumber = Unique("SN") },
                    StartTime = start.AddHours(1),
                    EndDate = start.AddDays(7)
                }, out var second));
                Assert.Equal(first.SchedulerId, second.SchedulerId);
                // A null scheduler is refused, and the out value is set to null.
                Assert.False(service.SaveOrUpdate(null, out second));
                Assert.Null(second);
            }
            using (var context = NewContext())
            {
                var service = new SchedulerService(context);
                var scheduler = service.GetByUniqueName(uniqueName);
                Assert.Equal(serialNumber, scheduler.Monitor.SerialNumber);
                Assert.Equal((start.AddHours(1), start.AddDays(7)), (scheduler.StartTime, scheduler.EndDate));
                // GetByMonitorId finds this scheduler through the monitor id that was resolved
                // from the serial number.
                Assert.Equal(scheduler.SchedulerId, Assert.Single(service.GetByMonitorId(scheduler.MonitorId.Value)).SchedulerId);

                // A scheduler with no monitor can still be saved, which gives a row to delete by
                // id.
                service.SaveOrUpdate(new Scheduler { SchedulerUniqueName = Unique("Scheduler") }, out var other);
                Assert.True(service.Delete(new Scheduler { SchedulerId = other.SchedulerId }));
                // A scheduler with neither id nor unique name matches nothing, so Delete returns
                // false.
                Assert.False(service.Delete(new Scheduler()));
                Assert.True(service.DeleteByUniqueName(uniqueName));
                Assert.False(service.DeleteByUniqueName(uniqueName));
                Assert.Null(service.GetByUniqueName(uniqueName));
            }
        }

        [Fact]
        public void OnBoardMonitorUpsertsBySerialNumberAndDeletesByIdOrSerialNumber()
        {
            var serialNumber = Unique("SN");
            using (var context = NewContext())
            {
                var service = new OnBoardMonitorService(context);
                Assert.True(service.SaveOrUpdateOnBoardMonitor(new OnBoardMonitor { SerialNumber = serialNumber, ModelName = "first" }));
                // The second save with the same serial number replaces ModelName on the single
                // existing row.
                Assert.True(service.SaveOrUpdateOnBoardMonitor(new OnBoardMonitor { SerialNumber = serialNumber, ModelName = "second" }));
                Assert.False(service.SaveOrUpdateOnBoardMonitor(null));
            }
            using (var context = NewContext())
            {
                var service = new OnBoardMonitorService(context);
                Assert.Single(context.OnBoardMonitors, x => x.SerialNumber == serialNumber);
                Assert.Equal("second", service.GetBySerialNumber(serialNumber).ModelName);
                // Delete accepts a serial number alone.
                Assert.True(service.Delete(new OnBoardMonitor { SerialNumber = serialNumber }));
                Assert.Null(service.GetBySerialNumber(serialNumber));

                service.SaveOrUpdateOnBoardMonitor(new OnBoardMonitor { SerialNumber = serialNumber });
                // Delete also accepts the id alone. Afterwards a delete by the same serial number
                // finds nothing and returns false, as does one with an empty entity.
                Assert.True(service.Delete(new OnBoardMonitor { OnBoardMonitorsId = service.GetBySerialNumber(serialNumber).OnBoardMonitorsId }));
                Assert.False(service.Delete(new OnBoardMonitor { SerialNumber = serialNumber }));
                Assert.False(service.Delete(new OnBoardMonitor()));
            }
        }

        [Fact]
        public void TransferStatusSavesMonitorRowsAndUpdatesTheRowOfTheSameSerial()
        {
            var serialNumber = Unique("SN");
            var hostName = Unique("PC");
            using (var context = NewContext())
            {
                // Of this batch only the entry of type Monitor is expected to be stored; no row of
                // the other type is found afterwards.
                new TransferStatusService(context).Save(new List<TransferStatus>
                {
                    new TransferStatus { TransferType = TransferType.Monitor, MonitorSerialNumber = serialNumber, TransferTypeId = 1 },
                    new TransferStatus { TransferType = (TransferType)1, MonitorSerialNumber = serialNumber, HostName = hostName }
                });
            }
            using (var context = NewContext())
            {
                // A second batch for the same serial number and type updates the existing row:
                // TransferTypeId goes from 1 to 2, and the host name, ack status and message are
                // added.
                new TransferStatusService(context).Save(new List<TransferStatus>
                {
                    new TransferStatus
                    {
                        TransferType = TransferType.Monitor, MonitorSerialNumber = serialNumber, TransferTypeId = 2,
                        HostName = hostName, AckStatus = (AckStatus)1, StatusMessage = "done"
                    }
                });
            }
            using (var context = NewContext())
            {
                var service = new TransferStatusService(context);
                // A single row for the serial number shows that the update did not insert a second
                // row.
                var row = Assert.Single(context.TransferStatuses, x => x.MonitorSerialNumber == serialNumber);
                Assert.Equal((TransferType.Monitor, (long?)2, (AckStatus)1, "done"),
                             (row.TransferType, row.TransferTypeId, row.AckStatus, row.StatusMessage));
                Assert.Single(service.GetBySerialNumberAndTransferType(serialNumber, TransferType.Monitor));
                // The optional TransferTypeId narrows the match: 2 finds the row, while 1 no
                // longer does.
                Assert.Single(service.GetBySerialNumberAndTransferType(serialNumber, TransferType.Monitor, 2));
                Assert.Empty(service.GetBySerialNumberAndTransferType(serialNumber, TransferType.Monitor, 1));
                Assert.Empty(service.GetBySerialNumberAndTransferType(serialNumber, (TransferType)1));
                // The list overload matches any of the given serial numbers; the unknown one
                // simply adds nothing.
                Assert.Single(service.GetBySerialNumberAndTransferType(new List<string> { serialNumber, Unique("SN") }, TransferType.Monitor));
                // The host name, given only in the update, now finds the row.
                Assert.Single(service.GetByHostNameAndTransferType(hostName, TransferType.Monitor));
                Assert.Single(service.GetByHostNameAndTransferType(hostName, TransferType.Monitor, 2));
                Assert.Empty(service.GetByHostNameAndTransferType(hostName, TransferType.Monitor, 1));
            }
        }
    }
}
