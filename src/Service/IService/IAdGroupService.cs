/*
 * Declares AdGroup data access, adding a lookup by the group's unique name.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IAdGroupService : IDatabaseService<AdGroup>
    {
        AdGroup GetByGroupUniqueName(string groupUniqueName);
    }
}
