/*
 * Tests the catalogue services against a database opened through TestDatabase's NewContext. Rows
 * are saved in one context and checked through services of a later context, except in the last
 * test, which works in a single context. Names come from Unique, numbers from Next, and saved
 * monitors from the Monitor helper. The tests cover how HostPcService stops the monitors of a
 * host, lookups by name and version, and the save, read-by-id and list contract the services share
 * through IDatabaseService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service;
using IXVEVO.Displays.DbLayer.Service.IService;
using IXVEVO.Displays.Enum;
using Xunit;
using static IXVEVO.Displays.DbLayer.Tests.TestDatabase;

namespace IXVEVO.Displays.DbLayer.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void UpdateDisconnectedStatusStopsEveryMonitorOfTheHost()
        {
            // The second host is stored without monitors, so the test can tell a known empty host
            // apart from a name that was never stored.
            var machineName = Unique("PC");
            var emptyHost = Unique("PC");
            using (var context = NewContext())
            {
                var monitorService = new MonitorService(context);
                monitorService.Save(Monitor(Unique("SN"), machineName), out _);
                monitorService.Save(Monitor(Unique("SN"), machineName), out _);
                new HostPcService(context).Save(new List<HostPc> { new HostPc { MachineName = emptyHost } });
            }
            using (var context = NewContext())
            {
                var service = new HostPcService(context);
                // For a host with two monitors the call returns true and lists both. For the empty
                // host and for an unknown name it returns false with an empty list, not null,
                // since Assert.Empty fails on null.
                Assert.True(service.UpdateDisconnectedStatus(machineName, out var updatedMonitors));
                Assert.Equal(2, updatedMonitors.Count);
                Assert.False(service.UpdateDisconnectedStatus(emptyHost, out updatedMonitors));
                Assert.Empty(updatedMonitors);
                Assert.False(service.UpdateDisconnectedStatus(Unique("PC"), out updatedMonitors));
                Assert.Empty(updatedMonitors);
            }
            // A third context checks that every monitor of the host was stored as Stopped.
            using (var context = NewContext())
            {
                var host = new HostPcService(context).GetByHostName(machineName);
                Assert.All(host.Monitors, m => Assert.Equal(DisplayStatus.Stopped, m.DisplayStatus));
            }
        }

        [Fact]
        public void LookupsFindLocationModelAndFirmwareByName()
        {
            var modelName = Unique("Model");
            using (var context = NewContext())
            {
                new MonitorService(context).Save(Monitor(Unique("SN"), Unique("PC"), modelName), out _);
            }
            // The expected values come from the Monitor helper's saved rows: a location named
            // "Location " followed by the model name, and a firmware with version "1.0" under that
            // model.
            using (var context = NewContext())
            {
                var location = new LocationService(context).GetByLocationName("Location " + modelName);
                var model = new ModelService(context).GetByModelName(modelName);
                var firmwareService = new FirmwareService(context);
                var firmware = firmwareService.GetByModelIdAndVersion(model.ModelId, "1.0");
                Assert.Equal("Location " + modelName, location.LocationName);
                Assert.Equal(model.ModelId, firmware.ModelId);
                // Lookups that match nothing return null. Here that means a version the model does
                // not have, and a model name that was never stored.
                Assert.Null(firmwareService.GetByModelIdAndVersion(model.ModelId, "9.9"));
                Assert.Null(new ModelService(context).GetByModelName(Unique("Model")));
            }
        }

        /// <summary>
        /// Checks the contract of one service. Saving a one-item list returns true and gives the
        /// item a positive id. GetById must then return the very same instance (Assert.Same, not an
        /// equal copy) in this context, and GetAll must include it. An id of -1 gives null.
        /// </summary>
        private static void SaveAndRead<T>(IDatabaseService<T> service, T item, Func<T, long> id) where T : class
        {
            Assert.True(service.Save(new List<T> { item }));
            Assert.True(id(item) > 0);
            Assert.Same(item, service.GetById(id(item)));
            Assert.Contains(item, service.GetAll());
            Assert.Null(service.GetById(-1));
        }

        [Fact]
        public void EveryServiceSavesListsAndReadsByIdAndAll()
        {
            // All services share one context, so each SaveAndRead runs alongside the rows the
            // earlier calls added. Entities that need a name get it from Unique, Feature gets its
            // enum from Next, and the rest are saved with default property values.
            using (var context = NewContext())
            {
                SaveAndRead(new AdGroupService(context), new AdGroup { GroupUniqueName = Unique("Group") }, x => x.AdGroupId);
                SaveAndRead(new DashChartSupportedTypeService(context), new DashChartSupportedType(), x => x.DashChartSupportedId);
                SaveAndRead(new FeatureService(context), new Feature { FeatureEnum = Next() }, x => x.FeatureId);
                SaveAndRead(new FeatureValueService(context), new FeatureValue(), x => x.FeatureValueId);
                SaveAndRead(new FirmwareService(context), new Firmware { Version = "1.0" }, x => x.FirmwareId);
                SaveAndRead(new HostPcService(context), new HostPc { MachineName = Unique("PC") }, x => x.HostPcId);
                SaveAndRead(new LocationService(context), new Location { LocationName = Unique("Location") }, x => x.LocationId);
                SaveAndRead(new ModelService(context), new Model { ModelName = Unique("Model") }, x => x.ModelId);
                SaveAndRead(new MonitorFeatureService(context), new MonitorFeature(), x => x.MonitorFeatureId);
                SaveAndRead(new MonitorProfileService(context), new MonitorProfile(), x => x.MonitorProfileId);
                SaveAndRead(new MonitorService(context), new Monitor { SerialNumber = Unique("SN") }, x => x.MonitorId);
                SaveAndRead(new MonitorTagService(context), new MonitorTag(), x => x.MonitorTagId);
                SaveAndRead(new OnBoardMonitorService(context), new OnBoardMonitor(), x => x.OnBoardMonitorsId);
                SaveAndRead(new ProfileService(context), new Profile { ProfileUniqueName = Unique("Profile") }, x => x.ProfileId);
                SaveAndRead(new SchedulerService(context), new Scheduler(), x => x.SchedulerId);
                SaveAndRead(new SubFeatureService(context), new SubFeature(), x => x.SubFeatureId);
                SaveAndRead(new TagService(context), new Tag { TagUniqueName = Unique("Tag") }, x => x.TagId);
                SaveAndRead(new TransferStatusService(context), new TransferStatus { TransferType = TransferType.Monitor }, x => x.TransferStatusId);
                SaveAndRead(new UserAdGroupService(context), new UserAdGroup(), x => x.UserAdGroupId);
                SaveAndRead(new UserPreferencesService(context), new UserPreferences(), x => x.UserPreferencesId);
                SaveAndRead(new UserService(context), new User { UserName = Unique("User") }, x => x.UserId);
            }
        }
    }
}
