using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of the acknowledgement state of one transfer.
    /// </summary>
    public class TransferStatusDto
    {
        public long TransferStatusId { get; set; }

        public TransferType TransferType { get; set; }

        public long? TransferTypeId { get; set; }

        public string MonitorSerialNumber { get; set; }

        public string HostName { get; set; }

        public AckStatus AckStatus { get; set; }

        public string StatusMessage { get; set; }
    }
}
