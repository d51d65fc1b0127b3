/*
 * Declares Model data access with a lookup by model name.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IModelService : IDatabaseService<Model>
    {
        Model GetByModelName(string modelName);
    }
}
