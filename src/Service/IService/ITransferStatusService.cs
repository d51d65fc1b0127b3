/*
 * Declares transfer-status lookups keyed by monitor serial number or host name and by
 * TransferType.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.Enum;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface ITransferStatusService : IDatabaseService<TransferStatus>
    {
        List<TransferStatus> GetBySerialNumberAndTransferType(string monitorSerialNumber, TransferType transferType);
        /// <summary>
        /// Overloads pair one key (a serial number or a host name) with a TransferType. The
        /// three-argument forms also narrow by transferTypeId.
        /// </summary>
        List<TransferStatus> GetBySerialNumberAndTransferType(string monitorSerialNumber, TransferType transferType, long transferTypeId);
        List<TransferStatus> GetByHostNameAndTransferType(string hostName, TransferType transferType);
        List<TransferStatus> GetByHostNameAndTransferType(string hostName, TransferType transferType, long transferTypeId);
        /// <summary>
        /// The list form takes many serial numbers at once for a single transfer type.
        /// </summary>
        List<TransferStatus> GetBySerialNumberAndTransferType(List<string> monitorSerialNumbers, TransferType transferType);
    }
}
