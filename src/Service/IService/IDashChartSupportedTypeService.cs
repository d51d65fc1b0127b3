/*
 * Declares dashboard chart-type pairings and a query for only the rows marked as defaults.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IDashChartSupportedTypeService : IDatabaseService<DashChartSupportedType>
    {
        List<DashChartSupportedType> GetAllDefaultDashChartSupportedTypes();
    }
}
