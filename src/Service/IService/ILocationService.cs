/*
 * Declares Location data access with a lookup by location name.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface ILocationService : IDatabaseService<Location>
    {
        Location GetByLocationName(string locationName);
    }
}
