/*
 * Manages MonitorProfile rows, each of which links a monitor to a profile, through a shared
 * DbLayerContext. Besides the bulk insert, it adds a single link only when no row has the same
 * profile and monitor ids. It also removes all links of a profile at once and deletes a single
 * link after reloading it by id. Every write commits immediately with SaveChanges.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class MonitorProfileService : IMonitorProfileService, IDatabaseService<MonitorProfile>
    {
        private readonly DbLayerContext context;

        public MonitorProfileService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<MonitorProfile> GetAll()
        {
            List<MonitorProfile> items = new List<MonitorProfile>();

            foreach (MonitorProfile item in context.MonitorProfiles)
            {
                items.Add(item);
            }

            return items;
        }

        public MonitorProfile GetById(long id)
        {
            MonitorProfile item = null;

            IQueryable<MonitorProfile> items = context.MonitorProfiles.Where(x => x.MonitorProfileId == id);
            if (items.Any())
            {
                item = items.First();
            }

            return item;
        }

        public bool Save(List<MonitorProfile> items)
        {
            context.MonitorProfiles.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Skips the insert but still returns true when either related id is missing or not
        /// positive (for example Profile 3 with Monitor 0), or when the pair already exists.
        /// </summary>
        public bool Save(MonitorProfile monitorProfile)
        {
            if (monitorProfile?.Profile?.ProfileId > 0 && monitorProfile.Monitor?.MonitorId > 0)
            {
                // Duplicates are found by comparing the stored ProfileId and MonitorId columns
                // with the ids on the incoming navigation properties.
                if (!context.MonitorProfiles.Where(x =>
                    x.ProfileId == monitorProfile.Profile.ProfileId
                    && x.MonitorId == monitorProfile.Monitor.MonitorId
                    ).Any())
                {
                    //Save new
                    context.MonitorProfiles.Add(monitorProfile);
                    context.SaveChanges();
                }
            }

            return true;
        }

        /// <summary>
        /// Removes every link for the profile in one commit; with no matches nothing is saved, and
        /// the result is true either way.
        /// </summary>
        public bool DeleteByProfile(long profileId)
        {
            var monitorProfilesToRemove = context.MonitorProfiles.Where(x => x.ProfileId == profileId);
            if (monitorProfilesToRemove.Any())
            {
                context.MonitorProfiles.RemoveRange(monitorProfilesToRemove);
                context.SaveChanges();
            }
            return true;
        }

        public bool Delete(MonitorProfile monitorProfile)
        {
            bool result = false;

            MonitorProfile item = null;

            if (monitorProfile != null)
            {
                if (monitorProfile.MonitorProfileId > 0)
                {
                    // Reloading by id makes the context remove its own tracked instance rather
                    // than the caller's object; unlike in MonitorFeatureService, no dependent rows
                    // are deleted first.
                    item = GetById(monitorProfile.MonitorProfileId);
                }

                if (item != null)
                {
                    context.MonitorProfiles.Remove(item);
                    context.SaveChanges();

                    result = true;
                }
            }
            return result;
        }
    }
}
