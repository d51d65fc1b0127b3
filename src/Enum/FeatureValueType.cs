namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// Which kind of record FeatureValue.TypeId refers to.
    /// </summary>
    public enum FeatureValueType
    {
    }
}
