namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a location.
    /// </summary>
    public class LocationDto
    {
        public long LocationId { get; set; }

        public string LocationName { get; set; }

        public string LocDesc { get; set; }
    }
}
