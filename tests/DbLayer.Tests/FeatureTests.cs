/*
 * Tests FeatureValueService and MonitorFeatureService. FeatureValueService saves values from
 * FeatureValueDto objects and updates or deletes them by owner type and owner id.
 * MonitorFeatureService deletes a monitor feature along with its sub features. A value is located
 * by a FeatureValueType, an owner id (TypeId) and a feature identified by its FeatureEnum, with
 * the numbers coming from Next. The steps write in one context and check in a fresh one.
 */
using System.Linq;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service;
using IXVEVO.Displays.Enum;
using Xunit;
using static IXVEVO.Displays.DbLayer.Tests.TestDatabase;

namespace IXVEVO.Displays.DbLayer.Tests
{
    public class FeatureTests
    {
        /// <summary>
        /// Every value in these tests is stored under this one type.
        /// </summary>
        private static readonly FeatureValueType HostPcValue = (FeatureValueType)1;

        [Fact]
        public void FeatureValueSaveUpsertsAndCreatesTheFeature()
        {
            var featureEnum = Next();
            var typeId = Next();
            var dto = new FeatureValueDto
            {
                Type = HostPcValue,
                TypeId = typeId,
                Value = 5,
                Feature = new FeatureDto { FeatureEnum = featureEnum, FeatureName = "Contrast" }
            };
            using (var context = NewContext())
            {
                var service = new FeatureValueService(context);
                // Saving the same type, owner and feature twice updates the stored row instead of
                // adding a second one. Later exactly one value, 6, is found. The first save also
                // creates the feature from the DTO, with its name.
                Assert.True(service.Save(dto));
                dto.Value = 6;
                Assert.True(service.Save(dto));
            }
            using (var context = NewContext())
            {
                var service = new FeatureValueService(context);
                var feature = new FeatureService(context).GetByFeatureEnum(featureEnum);
                Assert.Equal("Contrast", feature.FeatureName);
                var value = Assert.Single(service.GetFeatureValues(HostPcValue, typeId));
                Assert.Equal(6, value.Value);
                Assert.Equal(feature.FeatureId, value.FeatureId);
                // Keeping the stored id in the DTO lets the next Save find the row by id rather
                // than by type, owner and feature.
                dto.FeatureValueId = value.FeatureValueId;
            }
            // By id, the value moves to another owner and to a feature that is not stored yet.
            dto.TypeId = Next();
            dto.Feature = new FeatureDto { FeatureEnum = Next(), FeatureName = "Sharpness" };
            using (var context = NewContext())
            {
                Assert.True(new FeatureValueService(context).Save(dto));
            }
            using (var context = NewContext())
            {
                var service = new FeatureValueService(context);
                // After the save by id, the old owner has no values left, and the row is found
                // under the new owner and new feature. The first feature keeps the name "Contrast"
                // rather than taking the new DTO's name.
                Assert.Empty(service.GetFeatureValues(HostPcValue, typeId));
                Assert.Single(service.GetFeatureValues(HostPcValue, dto.TypeId, dto.Feature.FeatureEnum));
                Assert.Equal("Contrast", new FeatureService(context).GetByFeatureEnum(featureEnum).FeatureName);
                // A FeatureEnum from Next that was never saved gives null.
                Assert.Null(new FeatureService(context).GetByFeatureEnum(Next()));
            }
        }

        [Fact]
        public void FeatureValueUpdateAndDelete()
        {
            var typeId = Next();
            long featureId;
            using (var context = NewContext())
            {
                var service = new FeatureValueService(context);
                foreach (var featureEnum in new[] { Next(), Next() })
                {
                    // Adds two values for the same owner, each with its own feature and no value
                    // set.
                    service.Save(new FeatureValueDto { Type = HostPcValue, TypeId = typeId, Feature = new FeatureDto { FeatureEnum = featureEnum } });
                }
                featureId = service.GetFeatureValues(HostPcValue, typeId).First().FeatureId.Value;
                // There are two UpdateFeatureValue calls, one numeric and one string. Both find
                // the row by type, owner and feature and return true. For an owner with no such
                // row, both return false.
                Assert.True(service.UpdateFeatureValue(HostPcValue, typeId, featureId, 42));
                Assert.True(service.UpdateFeatureValue(HostPcValue, typeId, featureId, "text"));
                Assert.False(service.UpdateFeatureValue(HostPcValue, Next(), featureId, 1));
                Assert.False(service.UpdateFeatureValue(HostPcValue, Next(), featureId, "text"));
            }
            using (var context = NewContext())
            {
                var service = new FeatureValueService(context);
                var values = service.GetFeatureValues(HostPcValue, typeId);
                var updated = values.Single(v => v.FeatureId == featureId);
                // Both updates are kept: the string update leaves the earlier 42 in place.
                Assert.Equal((42, "text"), (updated.Value, updated.StringValue));

                // Delete removes one row by id. DeleteByType then removes every remaining value of
                // the owner, taking the count from one to zero.
                Assert.True(service.Delete(updated.FeatureValueId));
                Assert.Null(service.GetById(updated.FeatureValueId));
                Assert.Single(service.GetFeatureValues(HostPcValue, typeId));
                Assert.True(service.DeleteByType(HostPcValue, typeId));
                Assert.Empty(service.GetFeatureValues(HostPcValue, typeId));
            }
        }

        [Fact]
        public void MonitorFeatureDeleteRemovesItsSubFeatures()
        {
            var featureEnum = Next();
            // The numbers after the feature enum become the SubFeatureEnum values of the monitor
            // feature's sub features, as MappingTests also shows.
            var dto = WithFeature(Monitor(Unique("SN"), Unique("PC")), featureEnum, 1, 2);
            long monitorFeatureId;
            using (var context = NewContext())
            {
                new MonitorService(context).Save(dto, out var monitor);
                var service = new MonitorFeatureService(context);
                var feature = new FeatureService(context).GetByFeatureEnum(featureEnum);
                // The lookup finds the single monitor feature the save created, and returns null
                // for a feature id of -1.
                var monitorFeature = service.GetByMonitorAndFeature(monitor.MonitorId, feature.FeatureId);
                Assert.Equal(monitor.MonitorFeatures.Single().MonitorFeatureId, monitorFeature.MonitorFeatureId);
                Assert.Null(service.GetByMonitorAndFeature(monitor.MonitorId, -1));
                monitorFeatureId = monitorFeature.MonitorFeatureId;

                var subFeatureService = new SubFeatureService(context);
                var subFeature = monitorFeature.SubFeatures.First();
                // Delete needs only the id. An object carrying just SubFeatureId removes the row,
                // while one with the default id returns false.
                Assert.True(subFeatureService.Delete(new SubFeature { SubFeatureId = subFeature.SubFeatureId }));
                Assert.Null(subFeatureService.GetById(subFeature.SubFeatureId));
                Assert.False(subFeatureService.Delete(new SubFeature()));
            }
            using (var context = NewContext())
            {
                var service = new MonitorFeatureService(context);
                Assert.False(service.Delete(new MonitorFeature()));
                // The same id-only delete as above, this time for MonitorFeature. The default id
                // gives false, the stored id gives true.
                Assert.True(service.Delete(new MonitorFeature { MonitorFeatureId = monitorFeatureId }));
                Assert.Null(service.GetById(monitorFeatureId));
                // After the monitor feature is deleted, no sub feature may still point at it. The
                // query compares MonitorFeatureId with a long? holding the deleted id.
                var id = (long?)monitorFeatureId;
                Assert.False(context.SubFeatures.Any(s => s.MonitorFeatureId == id));
            }
        }
    }
}
