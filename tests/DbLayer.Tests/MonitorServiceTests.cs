/*
 * Exercises MonitorService against the database: it saves a monitor with its host PC, location,
 * model, firmware and feature rows, reads it back, updates it by serial number, searches by
 * criteria, counts dashboard figures and deletes a monitor with its linked rows. Each save runs in
 * its own context from NewContext, and reads use another context, so the assertions see what
 * reached the database and not objects a saving context still tracks. Names come from Unique so
 * that tests sharing the database do not collide, and counts are taken as differences or are
 * filtered by these names.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.CommandEngine.DTO.DashBoardStatus;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service;
using IXVEVO.Displays.Enum;
using Xunit;
using static IXVEVO.Displays.DbLayer.Tests.TestDatabase;

namespace IXVEVO.Displays.DbLayer.Tests
{
    public class MonitorServiceTests
    {
        /// <summary>
        /// Saves through a fresh context and fails the test unless Save returns true, then hands
        /// back the Monitor entity that Save produced, with its generated ids.
        /// </summary>
        private static Monitor Save(MonitorDto monitorDto)
        {
            using (var context = NewContext())
            {
                Assert.True(new MonitorService(context).Save(monitorDto, out var savedMonitor));
                return savedMonitor;
            }
        }

        [Fact]
        public void SaveFillsRelatedRowsAndReadsBack()
        {
            var serialNumber = Unique("SN");
            var machineName = Unique("PC");
            var featureEnum = Next();
            // Builds a monitor whose single feature carries sub-features 1 and 2; the read-back
            // below expects exactly these two enum values.
            var dto = WithFeature(Monitor(serialNumber, machineName, Unique("Model")), featureEnum, 1, 2);
            // An entry without a feature is skipped.
            dto.MonitorFeatures.Insert(0, new MonitorFeatureDto());
            var saved = Save(dto);
            Assert.True(saved.MonitorId > 0);

            using (var context = NewContext())
            {
                var service = new MonitorService(context);
                var monitor = service.GetBySerialNumber(serialNumber);
                Assert.Equal(saved.MonitorId, monitor.MonitorId);
                // Within one context, GetById returns the very instance that GetBySerialNumber
                // loaded, so both lookups resolve to the same tracked entity.
                Assert.Same(monitor, service.GetById(saved.MonitorId));
                Assert.Contains(monitor, service.GetAll());
                Assert.Equal(machineName, monitor.HostPc.MachineName);
                // The location is expected to be named "Location " plus the model name, so
                // stripping that prefix must give the model name back.
                Assert.Equal(saved.Model.ModelName, monitor.Location.LocationName.Substring("Location ".Length));
                Assert.Equal("1.0", monitor.Firmware.Version);
                Assert.Equal(monitor.ModelId, monitor.Firmware.ModelId);
                // The empty feature entry inserted first leaves no row, so exactly one monitor
                // feature remains.
                var monitorFeature = Assert.Single(monitor.MonitorFeatures);
                Assert.Equal(featureEnum, monitorFeature.Feature.FeatureEnum);
                Assert.Equal(new int?[] { 1, 2 }, monitorFeature.SubFeatures.Select(s => s.SubFeatureEnum).OrderBy(e => e));

                // The list overload of Save fills in the generated MonitorId on the object passed
                // in, and the lookup by serial number confirms it.
                var listed = new Monitor { SerialNumber = Unique("SN") };
                Assert.True(service.Save(new List<Monitor> { listed }));
                Assert.Equal(listed.MonitorId, service.GetBySerialNumber(listed.SerialNumber).MonitorId);
            }
        }

        [Fact]
        public void SavingTheSameSerialUpdatesTheRowAndLeavesSharedRowsAlone()
        {
            var serialNumber = Unique("SN");
            var machineName = Unique("PC");
            var modelName = Unique("Model");
            // Every save below goes through its own context, so each one must find existing rows
            // by their names and serial numbers rather than by tracked objects.
            var first = Save(Monitor(serialNumber, machineName, modelName));

            var changed = Monitor(serialNumber, machineName, modelName);
            changed.PartNumber = "changed";
            var second = Save(changed);
            // A second monitor with the same machine and model names must reuse the host PC,
            // location, model and firmware rows of the first.
            var other = Save(Monitor(Unique("SN"), machineName, modelName));
            // Changing the firmware version and location name must give this monitor new rows
            // instead of editing the ones the other monitor still uses.
            changed.Firmware.Version = "2.0";
            changed.Location.LocationName = Unique("Location");
            var third = Save(changed);
            var newModelName = Unique("Model");
            // Renaming the model is likewise expected to give this monitor a new model row, with
            // its firmware moving under that model.
            changed.Model.ModelName = newModelName;
            Save(changed);

            Assert.Equal(first.MonitorId, second.MonitorId);
            Assert.Equal(first.HostPcId, other.HostPcId);
            Assert.Equal(first.LocationId, other.LocationId);
            Assert.Equal(first.ModelId, other.ModelId);
            Assert.Equal(first.FirmwareId, other.FirmwareId);
            // A new firmware version yields a new firmware id even though the model has not
            // changed yet at this point.
            Assert.NotEqual(first.FirmwareId, third.FirmwareId);
            using (var context = NewContext())
            {
                var monitor = Assert.Single(context.Monitors.Where(m => m.SerialNumber == serialNumber));
                Assert.Equal(("changed", changed.Location.LocationName, newModelName, "2.0", newModelName),
                             (monitor.PartNumber, monitor.Location.LocationName, monitor.Model.ModelName,
                              monitor.Firmware.Version, monitor.Firmware.Model.ModelName));
                // The rows that the other monitor shares are left as they were.
                var otherMonitor = new MonitorService(context).GetById(other.MonitorId);
                Assert.Equal(("Location " + modelName, modelName, "1.0"),
                             (otherMonitor.Location.LocationName, otherMonitor.Model.ModelName, otherMonitor.Firmware.Version));
                Assert.Single(context.HostPcs.Where(h => h.MachineName == machineName));
                // Traced: the original model keeps the shared "1.0" firmware and the "2.0"
                // firmware created by the third save; the fourth save puts its "2.0" firmware
                // under the new model, so the count stays at two.
                Assert.Equal(2, context.Firmwares.Count(f => f.Model.ModelName == modelName));
            }
        }

        [Fact]
        public void SaveWithoutSerialNumberSavesNothing()
        {
            var machineName = Unique("PC");
            using (var context = NewContext())
            {
                // A monitor without a serial number is refused, and no entity is handed back.
                Assert.False(new MonitorService(context).Save(Monitor(null, machineName), out var savedMonitor));
                Assert.Null(savedMonitor);
                Assert.False(new MonitorService(context).Save(null, out savedMonitor));
            }
            using (var context = NewContext())
            {
                // The refused save must not have written its host PC either, so the serial number
                // is checked before any related row is stored.
                Assert.Null(new HostPcService(context).GetByHostName(machineName));
            }
        }

        [Fact]
        public void GetByCriteriaWithOneCriterion()
        {
            var model = Unique("Model");
            var maker = Unique("Maker");
            // Only this monitor gets the unique maker; the other keeps the helper's default maker.
            var on = Monitor(Unique("SN"), Unique("PC"), model, maker);
            on.BackLightHours = 100;
            var off = Monitor(Unique("SN"), Unique("PC"), model);
            off.DisplayStatus = DisplayStatus.Off;
            off.BackLightHours = 1000;
            var onId = Save(on).MonitorId;
            var offId = Save(off).MonitorId;
            // This is a comma-separated list of maker names. The first two searches show that
            // "IXVEVO" selects monitors whose maker is in the list and "Others" selects the rest.
            var names = maker + ",Other";

            using (var context = NewContext())
            {
                var service = new MonitorService(context);
                // Each criterion is keyed by the integer value of MonitorSearchKey written as a
                // string.
                List<long> Search(MonitorSearchKey key, string value) =>
                    service.GetByCriteria(new Dictionary<string, string> { { ((int)key).ToString(), value } }, names)
                           .Select(m => m.MonitorId).ToList();

                Assert.Equal(new[] { onId }, Search(MonitorSearchKey.Manufacture, "IXVEVO"));
                var others = Search(MonitorSearchKey.Manufacture, "Others");
                Assert.Contains(offId, others);
                Assert.DoesNotContain(onId, others);
                var offMonitors = Search(MonitorSearchKey.DisplayStatus, ((int)DisplayStatus.Off).ToString());
                Assert.Contains(offId, offMonitors);
                Assert.DoesNotContain(onId, offMonitors);
                // 100 hours falls in the one-month band and 1000 hours does not; neither value
                // falls in the one-year band.
                var oneMonth = Search(MonitorSearchKey.BackLightHours, "OneMonth");
                Assert.Contains(onId, oneMonth);
                Assert.DoesNotContain(offId, oneMonth);
                Assert.Empty(Search(MonitorSearchKey.BackLightHours, "OneYear"));
                // The generic search trims its input and ignores case, so the padded upper-case
                // model name still finds both monitors.
                Assert.Equal(new[] { onId, offId }, Search(MonitorSearchKey.GenericSearch, " " + model.ToUpper() + " ").OrderBy(id => id));
                // The id range is written as start#end and includes both ends, so offId#offId
                // returns just that monitor.
                Assert.Equal(new[] { offId }, Search(MonitorSearchKey.IdWithStartAndEndValue, offId + "#" + offId));
                // A key that is no MonitorSearchKey value yields an empty result rather than every
                // monitor.
                Assert.Empty(service.GetByCriteria(new Dictionary<string, string> { { "99", "x" } }, names));
            }
        }

        [Fact]
        public void GetByCriteriaWithSeveralCriteriaNarrowsInTurn()
        {
            var model = Unique("Model");
            var maker = Unique("Maker");
            var on = Monitor(Unique("SN"), Unique("PC"), model, maker);
            on.BackLightHours = 100;
            var off = Monitor(Unique("SN"), Unique("PC"), model, maker);
            off.DisplayStatus = DisplayStatus.Off;
            // The off monitor has no host IP, and the generic search must still find it.
            off.HostPc.HostIp = null;
            var onId = Save(on).MonitorId;
            var offId = Save(off).MonitorId;

            using (var context = NewContext())
            {
                var service = new MonitorService(context);
                // All criteria go into one dictionary, and each further criterion narrows the
                // result of the ones before it.
                List<long> Search(params (MonitorSearchKey Key, string Value)[] criteria) =>
                    service.GetByCriteria(criteria.ToDictionary(c => ((int)c.Key).ToString(), c => c.Value), maker)
                           .Select(m => m.MonitorId).ToList();

                Assert.Equal(new[] { offId }, Search((MonitorSearchKey.GenericSearch, model.ToLower()),
                                                     (MonitorSearchKey.DisplayStatus, ((int)DisplayStatus.Off).ToString())));
                // Both monitors carry the maker and lie in the id range; only the first, with its
                // 100 backlight hours, is in the one-month band.
                Assert.Equal(new[] { onId }, Search((MonitorSearchKey.Manufacture, "IXVEVO"),
                                                    (MonitorSearchKey.IdWithStartAndEndValue, onId + "#" + offId),
                                                    (MonitorSearchKey.BackLightHours, "OneMonth")));
                // Both monitors have a listed maker, so "Others" leaves nothing for the model
                // match to keep.
                Assert.Empty(Search((MonitorSearchKey.GenericSearch, model), (MonitorSearchKey.Manufacture, "Others")));
            }
        }

        /// <summary>
        /// Flattens the dashboard counts into one array in a fixed order, so before and after
        /// figures can be compared element by element.
        /// </summary>
        private static int[] Figures(DashBoardStatusDto status)
        {
            return new[]
            {
                status.Manufacture.HpMonitorCount, status.DisplayStatus.OnCount, status.DisplayStatus.StandbyCount,
                status.DisplayStatus.SuspendCount, status.DisplayStatus.OffCount, status.DisplayStatus.DisconnectedCount,
                status.BackLightHours.OneMonthCount, status.BackLightHours.ThreeMonthCount, status.BackLightHours.SixMonthCount,
                status.BackLightHours.UpToOneYearCount, status.BackLightHours.AboveOneYearCount
            };
        }

        [Fact]
        public void DashBoardStatusCountsValidMonitorsOnly()
        {
            var maker = Unique("Maker");
            int[] before;
            using (var context = NewContext())
            {
                // The counts before the saves serve as a baseline, since other tests write
                // monitors with the default maker to the same database.
                before = Figures(new MonitorService(context).GetDashBoardStatus(maker));
            }
            var on = Monitor(Unique("SN"), Unique("PC"), Unique("Model"), maker);
            on.BackLightHours = 720;
            var off = Monitor(Unique("SN"), Unique("PC"), Unique("Model"), maker);
            off.DisplayStatus = DisplayStatus.Off;
            off.BackLightHours = 721;
            var invalid = Monitor(Unique("SN"), Unique("PC"), Unique("Model"), maker);
            invalid.IsValid = 0;
            invalid.DisplayStatus = DisplayStatus.StandBy;
            invalid.BackLightHours = 5000;
            // The third argument is the model name here, so this monitor keeps the default maker.
            var unknown = Monitor(Unique("SN"), Unique("PC"), "other maker");
            unknown.DisplayStatus = DisplayStatus.Unknown;
            unknown.BackLightHours = 9000;
            Save(on);
            Save(off);
            Save(invalid);
            Save(unknown);

            using (var context = NewContext())
            {
                var after = Figures(new MonitorService(context).GetDashBoardStatus(maker));
                // No monitor had the fresh maker before, so its manufacturer count starts at zero.
                Assert.Equal(0, before[0]);
                // Traced: the maker count rises by 2 (on and off; the invalid monitor is skipped).
                // On, Off and Disconnected each rise by one, the last from the Unknown status. 720
                // hours lands in one month, 721 in three months and 9000 above one year, while the
                // invalid 5000-hour standby monitor adds nothing anywhere.
                Assert.Equal(new[] { 2, 1, 0, 0, 1, 1, 1, 1, 0, 0, 1 }, after.Zip(before, (a, b) => a - b));
            }
        }

        [Fact]
        public void DeleteRemovesMonitorWithItsLinks()
        {
            var serialNumber = Unique("SN");
            var saved = Save(WithFeature(Monitor(serialNumber, Unique("PC")), Next(), 1));
            // The monitor feature id is kept before the delete so that its sub-feature rows can
            // still be looked up afterwards.
            var monitorFeatureId = (long?)saved.MonitorFeatures.Single().MonitorFeatureId;
            using (var context = NewContext())
            {
                var monitor = new MonitorService(context).GetById(saved.MonitorId);
                new ProfileService(context).Save(new ProfileDto { ProfileUniqueName = Unique("Profile") }, out var profile);
                new MonitorProfileService(context).Save(new MonitorProfile { Monitor = monitor, Profile = profile });
                new TagService(context).Save(new TagDto { TagUniqueName = Unique("Tag") }, out var tag);
                new MonitorTagService(context).Save(new MonitorTag { Monitor = monitor, Tag = tag });
                // The scheduler names its monitor only by serial number, so SaveOrUpdate has to
                // resolve it to the saved row.
                new SchedulerService(context).SaveOrUpdate(
                    new Scheduler { SchedulerUniqueName = Unique("Scheduler"), Monitor = new Monitor { SerialNumber = serialNumber } }, out _);
            }

            using (var context = NewContext())
            {
                var service = new MonitorService(context);
                // Deleting by MonitorId succeeds, and it must also remove the profile, tag,
                // scheduler, feature and sub-feature rows checked below.
                Assert.True(service.Delete(new Monitor { MonitorId = saved.MonitorId }));
                // The same monitor, given now only by serial number, is no longer found, so Delete
                // reports false.
                Assert.False(service.Delete(new Monitor { SerialNumber = serialNumber }));
            }
            using (var context = NewContext())
            {
                var monitorId = (long?)saved.MonitorId;
                Assert.Null(new MonitorService(context).GetBySerialNumber(serialNumber));
                Assert.False(context.MonitorProfiles.Any(x => x.MonitorId == monitorId));
                Assert.False(context.MonitorTags.Any(x => x.MonitorId == monitorId));
                Assert.False(context.Schedulers.Any(x => x.MonitorId == monitorId));
                Assert.False(context.MonitorFeatures.Any(x => x.MonitorId == monitorId));
                Assert.False(context.SubFeatures.Any(x => x.MonitorFeatureId == monitorFeatureId));
            }
        }
    }
}
