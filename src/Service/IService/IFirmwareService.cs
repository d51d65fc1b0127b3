/*
 * Declares firmware data access with a lookup on the model id and version string together.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IFirmwareService : IDatabaseService<Firmware>
    {
        Firmware GetByModelIdAndVersion(long modelId, string version);
    }
}
