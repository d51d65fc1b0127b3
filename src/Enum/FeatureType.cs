namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// The kind of a monitor feature.
    /// </summary>
    public enum FeatureType
    {
    }
}
