/*
 * Tests ProfileService, TagService and the link services MonitorProfileService and
 * MonitorTagService. It covers upsert by unique name, links stored once per monitor and profile or
 * tag, and the delete methods by id, by name and by link. Monitors for the links come from
 * SavedMonitor, which saves one with fresh names in the caller's context.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service;
using Xunit;
using static IXVEVO.Displays.DbLayer.Tests.TestDatabase;

namespace IXVEVO.Displays.DbLayer.Tests
{
    public class ProfileAndTagTests
    {
        /// <summary>
        /// Saves a monitor with unique serial and machine names in the given context and returns
        /// the stored entity without checking the result.
        /// </summary>
        private static Monitor SavedMonitor(DbLayerContext context)
        {
            new MonitorService(context).Save(Monitor(Unique("SN"), Unique("PC")), out var monitor);
            return monitor;
        }

        [Fact]
        public void ProfileUpsertsByUniqueNameAndLinksMonitorsOnce()
        {
            var uniqueName = Unique("Profile");
            using (var context = NewContext())
            {
                var service = new ProfileService(context);
                Assert.True(service.Save(new ProfileDto { ProfileUniqueName = uniqueName, ProfileName = "first" }, out var first));
                // The same unique name updates the existing profile, so both saves return the same
                // ProfileId.
                Assert.True(service.Save(new ProfileDto { ProfileUniqueName = uniqueName, ProfileName = "second", IsValid = true }, out var second));
                Assert.Equal(first.ProfileId, second.ProfileId);

                var monitor = SavedMonitor(context);
                var links = new MonitorProfileService(context);
                Assert.True(links.Save(new MonitorProfile { Monitor = monitor, Profile = second }));
                // Saving the same monitor and profile again still reports success but adds no
                // second row.
                Assert.True(links.Save(new MonitorProfile { Monitor = monitor, Profile = second }));
                Assert.True(links.Save(new MonitorProfile { Monitor = SavedMonitor(context), Profile = second }));
                // A link to a monitor that was never saved also returns true yet stores nothing,
                // so the count below is two: the first monitor and the second saved one.
                Assert.True(links.Save(new MonitorProfile { Monitor = new Monitor(), Profile = second }));
            }
            using (var context = NewContext())
            {
                var service = new ProfileService(context);
                var profile = service.GetByProfileUniqueName(uniqueName);
                Assert.Equal(("second", true), (profile.ProfileName, profile.IsValid));
                var links = new MonitorProfileService(context);
                var profileId = (long?)profile.ProfileId;
                Assert.Equal(2, context.MonitorProfiles.Count(x => x.ProfileId == profileId));

                // Deleting an existing link returns true; an empty link matches no row and returns
                // false.
                Assert.True(links.Delete(profile.MonitorProfiles.First()));
                Assert.False(links.Delete(new MonitorProfile()));
                Assert.Single(context.MonitorProfiles.Where(x => x.ProfileId == profileId));
                // DeleteByProfile removes every remaining link, after which the profile itself is
                // deleted by id.
                Assert.True(links.DeleteByProfile(profile.ProfileId));
                Assert.False(context.MonitorProfiles.Any(x => x.ProfileId == profileId));
                Assert.True(service.Delete(profile.ProfileId));
                Assert.Null(service.GetByProfileUniqueName(uniqueName));
            }
        }

        [Fact]
        public void TagUpsertsByUniqueNameAndDeletesByIdAndName()
        {
            var uniqueName = Unique("Tag");
            var other = Unique("Tag");
            using (var context = NewContext())
            {
                var service = new TagService(context);
                Assert.True(service.Save(new TagDto { TagUniqueName = uniqueName, TagName = "first" }, out var first));
                // A second save under the same unique name overwrites TagName on the same row.
                Assert.True(service.Save(new TagDto { TagUniqueName = uniqueName, TagName = "second" }, out var second));
                Assert.Equal(first.TagId, second.TagId);
                service.Save(new TagDto { TagUniqueName = other }, out _);
            }
            using (var context = NewContext())
            {
                var service = new TagService(context);
                var tag = service.GetByTagUniqueName(uniqueName);
                Assert.Equal("second", tag.TagName);
                Assert.True(service.Delete(tag.TagId));
                // Delete also has an overload that takes the unique name instead of the id.
                Assert.True(service.Delete(other));
                Assert.Null(service.GetByTagUniqueName(uniqueName));
                Assert.Null(service.GetByTagUniqueName(other));
            }
        }

        [Fact]
        public void MonitorTagsLinkOnceAndFindTagsOfMonitors()
        {
            using (var context = NewContext())
            {
                var tagService = new TagService(context);
                tagService.Save(new TagDto { TagUniqueName = Unique("Tag") }, out var tag);
                tagService.Save(new TagDto { TagUniqueName = Unique("Tag") }, out var unused);
                var first = SavedMonitor(context);
                var second = SavedMonitor(context);
                var links = new MonitorTagService(context);
                Assert.True(links.Save(new MonitorTag { Monitor = first, Tag = tag }));
                Assert.True(links.Save(new MonitorTag { Monitor = first, Tag = tag }));
                Assert.True(links.Save(new MonitorTag { Monitor = second, Tag = tag }));
                // A link to an unsaved Tag returns true without creating a row, so tag stays the
                // only tag found for these monitors.
                Assert.True(links.Save(new MonitorTag { Monitor = second, Tag = new Tag() }));

                // Both monitors share one tag and the repeated link adds nothing, so a single tag
                // id comes back; an empty serial list gives none.
                var tags = tagService.GetTagMyMonitorSerialNumbers(new List<string> { first.SerialNumber, second.SerialNumber });
                Assert.Equal(new[] { tag.TagId }, tags.Select(t => t.TagId));
                Assert.Empty(tagService.GetTagMyMonitorSerialNumbers(new List<string>()));
                // Two links exist for this tag, one for each monitor; the repeated save made no
                // extra row.
                Assert.Equal(2, links.GetByTagId(tag.TagId).Count);
                Assert.Empty(links.GetByTagId(unused.TagId));

                var link = links.GetByMonitorAndTag(first.MonitorId, tag.TagId);
                Assert.Equal(first.MonitorId, link.MonitorId);
                Assert.True(links.DeleteByMonitorAndTag(first.MonitorId, tag.TagId));
                // A second delete finds no link and returns false.
                Assert.False(links.DeleteByMonitorAndTag(first.MonitorId, tag.TagId));
                Assert.Null(links.GetByMonitorAndTag(first.MonitorId, tag.TagId));

                // Only the second monitor's link is left at this point, so Single holds.
                Assert.True(links.Delete(links.GetByTagId(tag.TagId).Single()));
                Assert.False(links.Delete(new MonitorTag()));
                links.Save(new MonitorTag { Monitor = first, Tag = tag });
                // A fresh link is added first so that DeleteByTag has a row to remove.
                Assert.True(links.DeleteByTag(tag.TagId));
                Assert.Empty(links.GetByTagId(tag.TagId));
            }
        }
    }
}
