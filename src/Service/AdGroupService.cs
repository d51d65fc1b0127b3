/*
 * Reads and inserts AdGroup rows through the DbLayerContext passed to the constructor, which it
 * keeps for its whole life. GetAll copies every row into a new list. The two lookups return the
 * first row that matches an id or a unique name, or null when none match. Save adds a batch and
 * commits it at once.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class AdGroupService : IAdGroupService
    {
        private readonly DbLayerContext context;

        public AdGroupService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<AdGroup> GetAll()
        {
            var resultList = new List<AdGroup>();
            foreach (var adGroup in context.AdGroups)
            {
                resultList.Add(adGroup);
            }

            return resultList;
        }

        public AdGroup GetById(long id)
        {
            AdGroup result = null;

            var query = context.AdGroups.Where(x => x.AdGroupId == id);
            // Any and First each run a query, and with several matches the row First returns is
            // not fixed because no order is given.
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }

        public bool Save(List<AdGroup> items)
        {
            context.AdGroups.AddRange(items);
            context.SaveChanges();
            return true;
        }

        public AdGroup GetByGroupUniqueName(string groupUniqueName)
        {
            AdGroup result = null;

            var query = context.AdGroups.Where(x => x.GroupUniqueName == groupUniqueName);
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }
    }
}
