using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a monitor feature.
    /// </summary>
    public class FeatureDto
    {
        public long FeatureId { get; set; }

        public int FeatureEnum { get; set; }

        public string FeatureName { get; set; }

        public string FeatureDesc { get; set; }

        public FeatureType FeatureType { get; set; }
    }
}
