namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// The criteria keys of MonitorService.GetByCriteria, passed as their numbers in strings.
    /// </summary>
    public enum MonitorSearchKey
    {
        Manufacture,
        DisplayStatus,
        BackLightHours,
        GenericSearch,
        IdWithStartAndEndValue
    }
}
