namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of the link between a monitor and a feature.
    /// </summary>
    public class MonitorFeatureDto
    {
        public long MonitorFeatureId { get; set; }

        public MonitorDto Monitor { get; set; }

        public FeatureDto Feature { get; set; }
    }
}
