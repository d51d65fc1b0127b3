/*
 * Tests how stored rows map to DTOs through GetDtoInstance, and back into entities through the
 * Monitor constructor that takes a MonitorDto. One test maps a fully linked monitor with its host,
 * location, firmware, model, feature, sub feature and tag. One saves a monitor built from a DTO
 * that lacks those parts. One maps a host user with its password salt, groups and preferences.
 * Rows are written in one context and read in a fresh one.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.Crypto;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service;
using Xunit;
using static IXVEVO.Displays.DbLayer.Tests.TestDatabase;

namespace IXVEVO.Displays.DbLayer.Tests
{
    public class MappingTests
    {
        [Fact]
        public void StoredMonitorMapsWithItsRelatedRowsFeaturesAndTags()
        {
            var featureEnum = Next();
            var serialNumber = Unique("SN");
            var machineName = Unique("PC");
            var modelName = Unique("Model");
            var tagName = Unique("Tag");
            var dto = WithFeature(Monitor(serialNumber, machineName, modelName), featureEnum, 3);
            using (var context = NewContext())
            {
                new MonitorService(context).Save(dto, out var monitor);
                new TagService(context).Save(new TagDto { TagUniqueName = tagName }, out var tag);
                // The tag is linked to the monitor through a MonitorTag row, which the mapping
                // then exposes as the DTO's TagDtOs.
                new MonitorTagService(context).Save(new MonitorTag { Monitor = monitor, Tag = tag });
            }
            using (var context = NewContext())
            {
                var mapped = new MonitorService(context).GetBySerialNumber(serialNumber).GetDtoInstance();
                // The firmware's model and the monitor's own model are the same model, so both
                // carry the model name.
                Assert.Equal((serialNumber, machineName, "Location " + modelName, "1.0", modelName, modelName),
                             (mapped.SerialNumber, mapped.HostPc.MachineName, mapped.Location.LocationName, mapped.Firmware.Version,
                              mapped.Firmware.Model.ModelName, mapped.Model.ModelName));
                Assert.Equal(featureEnum, Assert.Single(mapped.MonitorFeatures).Feature.FeatureEnum);
                var subFeature = Assert.Single(mapped.SubFeatures);
                // The sub feature has SubFeatureEnum 3 from WithFeature, and it maps together with
                // its monitor feature, whose Feature carries the enum.
                Assert.Equal((3, featureEnum), (subFeature.SubFeatureEnum, subFeature.MonitorFeature.Feature.FeatureEnum));
                Assert.Equal(tagName, Assert.Single(mapped.TagDtOs).TagUniqueName);

                // Building a Monitor from the mapped DTO keeps the id and the nested host,
                // firmware model and feature.
                var rebuilt = new Monitor(mapped);
                Assert.Equal((mapped.MonitorId, machineName, modelName, featureEnum),
                             (rebuilt.MonitorId, rebuilt.HostPc.MachineName, rebuilt.Firmware.Model.ModelName,
                              rebuilt.MonitorFeatures.Single().Feature.FeatureEnum));
            }
        }

        [Fact]
        public void MonitorBuiltFromADtoWithoutRelatedPartsSavesAndMapsWithoutThem()
        {
            var serialNumber = Unique("SN");
            var featureEnum = Next();
            var dto = new MonitorDto
            {
                SerialNumber = serialNumber,
                MonitorFeatures = new List<MonitorFeatureDto> { new MonitorFeatureDto { Feature = new FeatureDto { FeatureEnum = featureEnum } } }
            };
            using (var context = NewContext())
            {
                var monitor = new Monitor(dto);
                // A monitor feature without a Feature is added next to the one from the DTO, so
                // the save has to handle both kinds.
                monitor.MonitorFeatures.Add(new MonitorFeature());
                new MonitorService(context).Save(new List<Monitor> { monitor });
            }
            using (var context = NewContext())
            {
                var monitor = Assert.Single(context.Monitors.Where(m => m.SerialNumber == serialNumber));
                // With no host, location, firmware or model in the DTO, all four foreign keys stay
                // null. The feature from the DTO is still created and linked to this monitor.
                Assert.Equal((null, null, null, null), (monitor.HostPcId, monitor.LocationId, monitor.FirmwareId, monitor.ModelId));
                Assert.Equal(monitor.MonitorId, context.MonitorFeatures.Single(f => f.Feature.FeatureEnum == featureEnum).MonitorId);
                var mapped = monitor.GetDtoInstance();
                Assert.Equal((serialNumber, null, null), (mapped.SerialNumber, mapped.HostPc, mapped.Model));
                // The mapping keeps both monitor features and leaves Feature null on the one that
                // was saved without it.
                Assert.Equal(2, mapped.MonitorFeatures.Count);
                Assert.Contains(mapped.MonitorFeatures, f => f.Feature == null);
            }
        }

        [Fact]
        public void UserMapsWithTheSaltOfItsPasswordAndItsGroups()
        {
            var userName = Unique("host");
            var group = Unique("Group");
            using (var context = NewContext())
            {
                // Stores a host user by name, linked to one new group.
                new UserService(context).SaveHostUserByUserName(userName, new List<AdGroup> { new AdGroup { GroupUniqueName = group } });
            }
            using (var context = NewContext())
            {
                var user = new UserService(context).GetHostUserByUserName(userName);
                var mapped = user.GetDtoInstance();
                Assert.Equal(userName, mapped.UserName);
                // The DTO does not carry the password. It carries the salt that CipherHandler
                // reads out of the stored password instead.
                Assert.Null(mapped.Password);
                Assert.NotNull(mapped.Salt);
                Assert.Equal(new CipherHandler().GetSaltFromPassword(user.Password), mapped.Salt);
                Assert.Equal(group, Assert.Single(mapped.AdGroups).GroupUniqueName);
                // A password without a salt gives null, and a new User maps with a null salt.
                Assert.Null(new CipherHandler().GetSaltFromPassword("no salt"));
                Assert.Null(new User().GetDtoInstance().Salt);

                // A null ChartOrderNo maps to 0 in the preferences DTO, and the user is mapped
                // along with it.
                var preference = new UserPreferences { User = user, ChartOrderNo = null }.GetDtoInstance();
                Assert.Equal((userName, 0), (preference.User.UserName, preference.ChartOrderNo));
            }
        }
    }
}
