namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// The charts shown on the dashboard.
    /// </summary>
    public enum DashChart
    {
        DisplayPortModes,
        MonitorMode,
        OSVersions,
        OverallDeploymentStatus,
        Top10Models,
        TypeOfFirmware,
        AllDeployment
    }
}
