/*
 * Pairs a dashboard chart with one chart type it can show, and flags whether that type is the
 * chart's default. UserPreferencesService builds a user's first chart preferences from default
 * entries.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using IXVEVO.Displays.Enum;

#region Namespace
namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("DashChartSupportedType")]
    public class DashChartSupportedType
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long DashChartSupportedId { get; set; }

        public DashChart DashChart { get; set; }
        public ChartType ChartType { get; set; }

        /// <summary>
        /// is the default charttype
        /// </summary>
        public bool IsDefault { get; set; }
    }
}
#endregion NameSpace
