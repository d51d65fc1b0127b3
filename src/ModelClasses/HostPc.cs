/*
 * Maps the HostPc table, the machine, user and server details of a host computer, to and from
 * HostPcDto. Each direction copies the same seven scalar fields. The Monitors collection starts
 * empty and is not carried over either way.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("HostPc")]
    public class HostPc
    {
        public HostPc()
        {
            this.Monitors = new List<Monitor>();
        }

        public HostPc(HostPcDto hostPcDto)
        {
            this.Monitors = new List<Monitor>();
            // A null DTO gives an entity with default values and an empty Monitors list.
            if (hostPcDto != null)
            {
                HostPcId = hostPcDto.HostPcId;
                DomainName = hostPcDto.DomainName;
                MachineName = hostPcDto.MachineName;
                HostIp = hostPcDto.HostIp;
                LoggedInUser = hostPcDto.LoggedInUser;
                ServerIp = hostPcDto.ServerIp;
                ServerName = hostPcDto.ServerName;
            }
        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long HostPcId { get; set; }

        public string DomainName { get; set; }

        /// <summary>
        /// With the 100-character limit and the unique index, each machine name appears at most
        /// once. A second host with the same name is rejected on save.
        /// </summary>
        [StringLength(100)]
        [Index(IsUnique = true)]
        public string MachineName { get; set; }

        public string HostIp { get; set; }

        public string LoggedInUser { get; set; }

        public string ServerName { get; set; }

        public string ServerIp { get; set; }

        public virtual ICollection<Monitor> Monitors { get; set; }

        public HostPcDto GetDtoInstance()
        {
            return new HostPcDto
            {
                HostPcId = HostPcId,
                DomainName = DomainName,
                MachineName = MachineName,
                HostIp = HostIp,
                LoggedInUser = LoggedInUser,
                ServerIp = ServerIp,
                ServerName = ServerName
            };
        }
    }
}
