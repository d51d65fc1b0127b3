/*
 * Reads and inserts Feature rows through a caller-supplied DbLayerContext, looking them up by key
 * or by FeatureEnum and returning null when nothing matches. FeatureValueService builds one of
 * these on its own context to reuse features when it saves values.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class FeatureService : IFeatureService
    {
        private readonly DbLayerContext context;

        public FeatureService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<Feature> GetAll()
        {
            var resultList = new List<Feature>();
            //query the database
            foreach (var feature in context.Features)
            {
                resultList.Add(feature);
            }
            return resultList;
        }

        public Feature GetById(long id)
        {
            Feature result = null;
            // The filter is sent twice, once to test for a match and once to fetch it.
            if (context.Features.Where(x => x.FeatureId == id).Any())
            {
                result = context.Features.First(x => x.FeatureId == id);
            }
            return result;
        }

        public bool Save(List<Feature> items)
        {
            context.Features.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// FeatureEnum is the key FeatureValueService uses to decide whether a feature already
        /// exists or must be created.
        /// </summary>
        public Feature GetByFeatureEnum(int featureEnum)
        {
            Feature result = null;
            var query = context.Features.Where(x => x.FeatureEnum == featureEnum);
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }
    }
}
