/*
 * Lists, looks up, bulk-inserts and deletes rows in the SubFeatures set of a shared
 * DbLayerContext, committing each write with SaveChanges in the same call.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class SubFeatureService : ISubFeatureService
    {
        private readonly DbLayerContext context;

        public SubFeatureService(DbLayerContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Adds every item without checking for existing rows and returns true once SaveChanges
        /// completes.
        /// </summary>
        public bool Save(List<SubFeature> items)
        {
            context.SubFeatures.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Copies the whole set into a new list; an empty table gives an empty list, never null.
        /// </summary>
        public List<SubFeature> GetAll()
        {
            var result = new List<SubFeature>();

            foreach (var item in this.context.SubFeatures)
            {
                result.Add(item);
            }

            return result;
        }

        public SubFeature GetById(long id)
        {
            SubFeature subFeature = null;
            var list = this.context.SubFeatures.Where(x => x.SubFeatureId == id);
            if (list.Any())
            {
                subFeature = list.First();
            }

            return subFeature;
        }

        /// <summary>
        /// Deletes through GetById, so the context's own loaded row is removed. A null argument, a
        /// SubFeatureId of zero or less, or an unknown id returns false and changes nothing.
        /// </summary>
        public bool Delete(SubFeature subFeature)
        {
            bool isDeleted = false;
            SubFeature tempSubFeature = null;

            if (subFeature != null)
            {
                if (subFeature.SubFeatureId > 0)
                {
                    tempSubFeature = this.GetById(subFeature.SubFeatureId);
                }

                if (tempSubFeature != null)
                {
                    this.context.SubFeatures.Remove(tempSubFeature);
                    this.context.SaveChanges();
                    isDeleted = true;
                }
            }

            return isDeleted;
        }
    }
}
