/*
 * Reads, inserts and deletes MonitorFeature rows, each of which points to a Monitor and a Feature,
 * through a shared DbLayerContext. Delete reloads the row by id, deletes its sub-features through
 * a SubFeatureService built on the same context, then removes the row and commits. Lookups return
 * null when nothing matches.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class MonitorFeatureService : IMonitorFeatureService, IDatabaseService<MonitorFeature>
    {
        private readonly DbLayerContext context;

        public MonitorFeatureService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<MonitorFeature> GetAll()
        {
            List<MonitorFeature> items = new List<MonitorFeature>();

            foreach (MonitorFeature item in context.MonitorFeatures)
            {
                items.Add(item);
            }

            return items;
        }

        public MonitorFeature GetById(long id)
        {
            MonitorFeature item = null;

            IQueryable<MonitorFeature> items = context.MonitorFeatures.Where(x => x.MonitorFeatureId == id);
            if (items.Any())
            {
                item = items.First();
            }

            return item;
        }

        public bool Save(List<MonitorFeature> items)
        {
            context.MonitorFeatures.AddRange(items);
            context.SaveChanges();
            return true;
        }

        public MonitorFeature GetByMonitorAndFeature(long monitorId, long featureId)
        {
            MonitorFeature item = null;

            // Both navigation properties are null-checked, so a row missing either link never
            // matches; the ids compared are those of the related Monitor and Feature.
            IQueryable<MonitorFeature> items = context.MonitorFeatures
                .Where(x =>
                   x.Monitor != null && x.Monitor.MonitorId == monitorId
                && x.Feature != null && x.Feature.FeatureId == featureId);
            if (items.Any())
            {
                item = items.First();
            }

            return item;
        }

        /// <summary>
        /// Only an entity with a positive id that still exists is deleted and gives true; null,
        /// zero or unknown ids return false without touching the store.
        /// </summary>
        public bool Delete(MonitorFeature monitorFeature)
        {
            bool result = false;

            MonitorFeature item = null;

            if (monitorFeature != null)
            {
                if (monitorFeature.MonitorFeatureId > 0)
                {
                    item = GetById(monitorFeature.MonitorFeatureId);
                }

                if (item != null)
                {
                    // Sub-features are deleted before the parent row is removed and saved.
                    DeleteForeignKeyReference(item);
                    context.MonitorFeatures.Remove(item);
                    context.SaveChanges();

                    result = true;
                }
            }
            return result;
        }

        private void DeleteForeignKeyReference(MonitorFeature monitorFeature)
        {
            // A null SubFeatures collection makes this comparison false, so nothing is deleted.
            if (monitorFeature.SubFeatures?.Count > 0)
            {
                ISubFeatureService subFeatureService = new SubFeatureService(this.context);
                // The loop runs over a copy, so deletes that change monitorFeature.SubFeatures
                // don't alter the collection being enumerated.
                var subFeatureList = new List<SubFeature>(monitorFeature.SubFeatures);

                foreach(var subFeature in subFeatureList)
                {
                    subFeatureService.Delete(subFeature);
                }
            }
        }
    }
}
