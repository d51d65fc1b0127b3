namespace IXVEVO.Displays.Enum
{
    /// <summary>
    /// How a dashboard chart is drawn.
    /// </summary>
    public enum ChartType
    {
        BarChart,
        DoughnutChart
    }
}
