namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a sub-feature of a monitor feature.
    /// </summary>
    public class SubFeatureDto
    {
        public long SubFeatureId { get; set; }

        public MonitorFeatureDto MonitorFeature { get; set; }

        public int? SubFeatureEnum { get; set; }

        public string SubFeatureName { get; set; }
    }
}
