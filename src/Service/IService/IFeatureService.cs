/*
 * Declares Feature data access with a lookup by the feature's enum number.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IFeatureService : IDatabaseService<Feature>
    {
        Feature GetByFeatureEnum(int featureEnum);
    }
}
