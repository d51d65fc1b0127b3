/*
 * Reads and inserts DashChartSupportedType rows through a caller-supplied DbLayerContext. GetAll
 * copies the whole set into a list, and GetById returns the first row with a matching id or null.
 * Save adds a batch and commits it in one SaveChanges call, and a further query returns only the
 * default types.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class DashChartSupportedTypeService : IDashChartSupportedTypeService
    {
        private readonly DbLayerContext context;

        public DashChartSupportedTypeService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<DashChartSupportedType> GetAll()
        {
            var resultList = new List<DashChartSupportedType>();
            foreach (var dashChartSupportedType in context.DashChartSupportedTypes)
            {
                resultList.Add(dashChartSupportedType);
            }

            return resultList;
        }

        public DashChartSupportedType GetById(long id)
        {
            DashChartSupportedType result = null;

            var query = context.DashChartSupportedTypes.Where(x => x.DashChartSupportedId == id);
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }

        /// <summary>
        /// Always returns true, because a failure in SaveChanges surfaces as an exception rather
        /// than as false.
        /// </summary>
        public bool Save(List<DashChartSupportedType> items)
        {
            context.DashChartSupportedTypes.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Returns only the rows flagged IsDefault, and when none are flagged the result is an
        /// empty list, never null.
        /// </summary>
        public List<DashChartSupportedType> GetAllDefaultDashChartSupportedTypes()
        {
            var resultList = new List<DashChartSupportedType>();

            //select all the default supported dash chart types
            var query = context.DashChartSupportedTypes.Where(x => x.IsDefault == true);

            if (query.Any())
            {
                foreach (var dashChartSupportedType in query)
                {
                    resultList.Add(dashChartSupportedType);
                }
            }

            return resultList;
        }
    }
}
