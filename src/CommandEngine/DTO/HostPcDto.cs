/*
 * Holds a host PC's id, domain and machine names, IP, logged-in user and server name and IP as
 * plain properties; NewMonitor sets only MachineName.
 */
namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a host PC.
    /// </summary>
    public class HostPcDto
    {
        public long HostPcId { get; set; }

        public string DomainName { get; set; }

        public string MachineName { get; set; }

        public string HostIp { get; set; }

        public string LoggedInUser { get; set; }

        public string ServerName { get; set; }

        public string ServerIp { get; set; }
    }
}
