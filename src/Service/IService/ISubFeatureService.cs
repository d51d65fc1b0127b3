/*
 * Declares SubFeature data access, adding deletion by entity.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface ISubFeatureService : IDatabaseService<SubFeature>
    {
        bool Delete(SubFeature subFeature);
    }
}
