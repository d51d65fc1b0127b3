/*
 * These tests check user accounts, host users with their groups, and dashboard preferences against
 * the shared test database. Each test writes through one context from NewContext and asserts
 * through a new one, so the checks read saved rows rather than entities the writing context still
 * tracks. User and group names come from Unique, so rows left by earlier tests or runs never
 * match. Within a test, each later context depends on what the earlier ones saved.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.Crypto;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service;
using IXVEVO.Displays.Enum;
using Xunit;
using static IXVEVO.Displays.DbLayer.Tests.TestDatabase;

namespace IXVEVO.Displays.DbLayer.Tests
{
    public class UserTests
    {
        /// <summary>
        /// Saves a web user under a new unique name in its own context and disposes that context
        /// before returning the name, so callers read the user from a fresh context.
        /// </summary>
        private static string SaveWebUser(string password)
        {
            var userName = Unique("web");
            using (var context = NewContext())
            {
                Assert.True(new UserService(context).SaveOrUpdateWebUser(new User { UserName = userName, Password = password, IsWebUser = true }));
            }
            return userName;
        }

        [Fact]
        public void WebUserGetsDefaultPreferencesKeepsItsPasswordAndIsDeletedWithThem()
        {
            var hash = new CipherHandler().EncodePasswordWithSalt("secret");
            var userName = SaveWebUser(hash);
            using (var context = NewContext())
            {
                var service = new UserService(context);
                Assert.True(service.SaveOrUpdateWebUser(new User { UserName = userName, Password = " ", IsWebUser = true, Theme = "dark" }));
                Assert.False(service.SaveOrUpdateWebUser(null));
                service.Save(new List<User> { new User { UserName = Unique("host"), Password = hash } });
            }
            using (var context = NewContext())
            {
                var service = new UserService(context);
                var user = service.GetWebUserByUserName(userName);
                Assert.Equal((hash, "dark"), (user.Password, user.Theme));
                Assert.Contains(service.GetAllWebUser(), u => u.UserName == userName);
                // Saving a web user also creates its seven default preferences, ordered 1 to 7.
                Assert.Equal(Enumerable.Range(1, 7), new UserPreferencesService(context).GetByUsername(userName)
                                                                                          .Select(p => p.ChartOrderNo.Value).OrderBy(n => n));
                Assert.True(service.ValidateWebUserCredential(userName, hash));
                Assert.False(service.ValidateWebUserCredential(userName, new CipherHandler().EncodePasswordWithSalt("secret")));
                Assert.False(service.ValidateWebUserCredential(context.Users.Single(u => u.Password == hash && !u.IsWebUser).UserName, hash));

                Assert.True(service.DeleteWebUserByUsername(userName));
                // The second delete returns false because the user is already gone.
                Assert.False(service.DeleteWebUserByUsername(userName));
            }
            using (var context = NewContext())
            {
                Assert.Null(new UserService(context).GetWebUserByUserName(userName));
                // Deleting the web user also removed its preferences.
                Assert.Empty(new UserPreferencesService(context).GetByUsername(userName));
            }
        }

        [Fact]
        public void HostUserGetsItsGroupsUpdatesKnownGroupsAndPrunesOldLinks()
        {
            var userName = Unique("host");
            var kept = Unique("Group");
            var dropped = Unique("Group");
            using (var context = NewContext())
            {
                var service = new UserService(context);
                Assert.True(service.SaveHostUserByUserName(userName, new List<AdGroup>
                {
                    new AdGroup { GroupUniqueName = kept, GroupDescription = "old" },
                    new AdGroup { GroupUniqueName = dropped }
                }));
            }
            using (var context = NewContext())
            {
                var service = new UserService(context);
                // The host user shows up exactly once among directory users but is not found as a
                // web user.
                Assert.Single(service.GetAllActiveDirectoryUsers(), u => u.UserName == userName);
                Assert.Null(service.GetWebUserByUserName(userName));
                Assert.Equal(2, service.GetHostUserByUserName(userName).UserAdGroups.Count);
                service.SaveHostUserByUserName(userName, new List<AdGroup> { new AdGroup { GroupUniqueName = kept, GroupDescription = "new" } });
            }
            using (var context = NewContext())
            {
                var user = new UserService(context).GetHostUserByUserName(userName);
                var groups = new AdGroupService(context);
                var links = new UserAdGroupService(context);
                var keptGroup = groups.GetByGroupUniqueName(kept);
                Assert.Equal("new", keptGroup.GroupDescription);
                Assert.Equal(keptGroup.AdGroupId, Assert.Single(user.UserAdGroups).AdGroupId);
                Assert.NotNull(links.GetByUserAndGroup(user.UserId, keptGroup.AdGroupId));
                Assert.Null(links.GetByUserAndGroup(user.UserId, groups.GetByGroupUniqueName(dropped).AdGroupId));
                // An empty group list removes every remaining link for the user.
                new UserService(context).SaveHostUserByUserName(userName, new List<AdGroup>());
            }
            using (var context = NewContext())
            {
                Assert.Empty(new UserService(context).GetHostUserByUserName(userName).UserAdGroups);
            }
        }

        [Fact]
        public void PreferencesUpdateByIdOrByUserAndChart()
        {
            var userName = SaveWebUser("x");
            using (var context = NewContext())
            {
                var service = new UserPreferencesService(context);
                var user = new UserService(context).GetWebUserByUserName(userName);
                // The seeded default for MonitorMode is a doughnut chart.
                var monitorMode = service.GetByChartAndUserId(DashChart.MonitorMode, user.UserId);
                Assert.Equal(ChartType.DoughnutChart, monitorMode.ChartType);

                Assert.True(service.SaveOrUpdate(new UserPreferencesDto
                {
                    User = new UserDto { UserId = user.UserId }, DashChart = DashChart.MonitorMode, ChartType = ChartType.BarChart, ChartOrderNo = 9
                }));
                Assert.True(service.SaveOrUpdate(new UserPreferencesDto
                {
                    UserPreferencesId = service.GetByChartAndUserId(DashChart.OSVersions, user.UserId).UserPreferencesId,
                    User = new UserDto { UserId = user.UserId }, DashChart = DashChart.OSVersions, ChartType = ChartType.DoughnutChart
                }));
                // Here the user is given only by name, with no id and no order number.
                Assert.True(service.SaveOrUpdate(new UserPreferencesDto { User = new UserDto { UserName = userName }, DashChart = DashChart.MonitorMode }));
            }
            using (var context = NewContext())
            {
                var preferences = new UserPreferencesService(context).GetByUsername(userName);
                Assert.Equal(8, preferences.Count);
                // Descending order puts 9 before 0, so the expected array must list them in that
                // order.
                Assert.Equal(new int?[] { 9, 0 }, preferences.Where(p => p.DashChart == DashChart.MonitorMode).Select(p => p.ChartOrderNo).OrderByDescending(n => n));
                Assert.Equal(ChartType.DoughnutChart, preferences.Single(p => p.DashChart == DashChart.OSVersions).ChartType);
            }
        }

        [Fact]
        public void DefaultPreferencesFollowTheDefaultChartTypes()
        {
            using (var context = NewContext())
            {
                var defaults = new DashChartSupportedTypeService(context).GetAllDefaultDashChartSupportedTypes();
                // The seed has defaults for seven distinct charts, matching the seven preferences
                // a new web user gets.
                Assert.Equal(7, defaults.Select(d => d.DashChart).Distinct().Count());
                Assert.All(defaults, d => Assert.True(d.IsDefault));

                var user = new User();
                // The user is never saved. The defaults are built in the order of the supported
                // types, numbered 1 to 7, visible, and linked to this same instance.
                var preferences = new UserPreferencesService(context).GetDefaultUserPreferences(user);
                Assert.Equal(defaults.Select(d => (d.DashChart, d.ChartType)), preferences.Select(p => (p.DashChart, p.ChartType)));
                Assert.Equal(Enumerable.Range(1, 7), preferences.Select(p => p.ChartOrderNo.Value));
                Assert.All(preferences, p => Assert.Equal((1, user), (p.IsVisible.Value, p.User)));
            }
        }
    }
}
