/*
 * Stores a monitor's serial number, model, manufacturer and display status, and converts field by
 * field to and from OnBoardMonitorDto. A round trip through the DTO keeps every column, including
 * the key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.Enum;

#region Namespace
namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("OnBoardMonitor")]
    public class OnBoardMonitor
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long OnBoardMonitorsId { get; set; }
        public string SerialNumber { get; set; }
        public string ModelName { get; set; }
        public string Manufacture { get; set; }
        /// <summary>
        /// The display status is an enum column, so it is saved as its numeric value.
        /// </summary>
        public DisplayStatus DisplayStatus { get; set; }
        
        /// <summary>
        /// Entity Framework needs a parameterless constructor to build the entities it reads from
        /// the table.
        /// </summary>
        public OnBoardMonitor()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="OnBoardMonitor" /> class.
        /// </summary>
        /// <param name="onBoardMonitorDto">The on board monitor dto.</param>

        public OnBoardMonitor(OnBoardMonitorDto onBoardMonitorDto)
        {
            // A null DTO leaves every property at its default: a zero key, null strings and the
            // enum's zero value.
            if(onBoardMonitorDto != null)
            {
                // The key is copied too, so the entity carries whatever identity the DTO holds.
                this.OnBoardMonitorsId = onBoardMonitorDto.OnBoardMonitorsId;
                this.SerialNumber = onBoardMonitorDto.SerialNumber;
                this.ModelName = onBoardMonitorDto.ModelName;
                this.Manufacture = onBoardMonitorDto.Manufacture;
                this.DisplayStatus = onBoardMonitorDto.DisplayStatus;
            }
        }

        /// <summary>
        ///   Gets the dto instance.
        /// </summary>
        /// <returns>
        ///   <see cref="OnBoardMonitorDto" /> instance
        /// </returns>
        public OnBoardMonitorDto GetDtoInstance()
        {
            return new OnBoardMonitorDto
            {
                OnBoardMonitorsId = this.OnBoardMonitorsId,
                SerialNumber = this.SerialNumber,
                ModelName = this.ModelName,
                Manufacture = this.Manufacture,
                DisplayStatus = this.DisplayStatus
            };
        }



    }
}
#endregion NameSpace
