/*
 * Declares user-to-AD-group link data access with a lookup by both ids.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IUserAdGroupService : IDatabaseService<UserAdGroup>
    {
        UserAdGroup GetByUserAndGroup(long userId, long adGroupId);
    }
}
