/*
 * Records the acknowledgement state of one transfer aimed at a monitor serial number and host,
 * with a free-text status message. It converts field by field to and from TransferStatusDto. The
 * DTO constructor and GetDtoInstance copy the same seven properties, so a round trip keeps every
 * value, including the key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.Enum;

#region Namespace
namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("TransferStatus")]
    public class TransferStatus
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long TransferStatusId { get; set; }
        /// <summary>
        /// TransferType and AckStatus are enum columns, saved as their numeric values.
        /// </summary>
        public TransferType TransferType { get; set; }
        public long? TransferTypeId { get; set; }
        public string MonitorSerialNumber { get; set; }
        public string HostName { get; set; }
        public AckStatus AckStatus { get; set; }
        public string StatusMessage { get; set; }

        /// <summary>
        /// Entity Framework uses this parameterless constructor when it materializes rows.
        /// </summary>
        public TransferStatus()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferStatus" /> class.
        /// </summary>
        /// <param name="transferStatusDto">The transfer status dto.</param>

        public TransferStatus(TransferStatusDto transferStatusDto)
        {
            // Unlike OnBoardMonitor's constructor, this one has no null check, so a null DTO
            // throws NullReferenceException at this first read.
            this.TransferStatusId = transferStatusDto.TransferStatusId;
            this.TransferType = transferStatusDto.TransferType;
            this.TransferTypeId = transferStatusDto.TransferTypeId;
            this.MonitorSerialNumber = transferStatusDto.MonitorSerialNumber;
            this.HostName = transferStatusDto.HostName;
            this.AckStatus = transferStatusDto.AckStatus;
            this.StatusMessage = transferStatusDto.StatusMessage;
        }

        /// <summary>
        ///   Gets the dto instance.
        /// </summary>
        /// <returns>
        ///   <see cref="TransferStatusDto" /> instance
        /// </returns>
        public TransferStatusDto GetDtoInstance()
        {
            // The copy reads only this entity's own columns, so it also works on an instance that
            // is not attached to a context.
            return new TransferStatusDto
            {
                TransferStatusId=this.TransferStatusId,
                TransferType=this.TransferType,
                TransferTypeId=this.TransferTypeId,
                MonitorSerialNumber=this.MonitorSerialNumber,
                HostName=this.HostName,
                AckStatus=this.AckStatus,
                StatusMessage=this.StatusMessage
            }

            ;
        }
    }
}
#endregion NameSpace
