namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a directory group.
    /// </summary>
    public class AdGroupDto
    {
        public long AdGroupId { get; set; }

        public string GroupUniqueName { get; set; }

        public string GroupFriendlyName { get; set; }

        public string GroupDescription { get; set; }
    }
}
