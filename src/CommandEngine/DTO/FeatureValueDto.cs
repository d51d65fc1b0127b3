using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a feature value stored for one owner.
    /// </summary>
    public class FeatureValueDto
    {
        public long FeatureValueId { get; set; }

        public FeatureValueType Type { get; set; }

        public long TypeId { get; set; }

        public int Value { get; set; }

        public int MaxValue { get; set; }

        public string StringValue { get; set; }

        public FeatureDto Feature { get; set; }
    }
}
