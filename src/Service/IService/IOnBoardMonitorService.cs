/*
 * Declares onboarded-monitor data access by serial number, with a combined save-or-update and
 * delete.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IOnBoardMonitorService : IDatabaseService<OnBoardMonitor>
    {
        OnBoardMonitor GetBySerialNumber(string serialNumber);
        bool SaveOrUpdateOnBoardMonitor(OnBoardMonitor onBoardMonitor);
        bool Delete(OnBoardMonitor onBoardMonitor);
    }
}
