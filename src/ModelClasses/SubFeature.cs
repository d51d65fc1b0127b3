/*
 * Ties a numbered sub-feature to an optional parent MonitorFeature, and converts it to a
 * SubFeatureDto that nests the parent's own DTO.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXVEVO.Displays.CommandEngine.DTO;

#region Namespace
namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("SubFeature")]
    public class SubFeature
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long SubFeatureId { get; set; }
        public long? MonitorFeatureId { get; set; }
        public virtual MonitorFeature MonitorFeature { get; set; }
        /// <summary>
        /// SubFeatureEnum is a nullable integer rather than an enum type, so any int, or null, is
        /// accepted.
        /// </summary>
        public int? SubFeatureEnum { get; set; }
        public string SubFeatureName { get; set; }

        /// <summary>
        ///   Gets the dto instance.
        /// </summary>
        /// <returns>
        ///   <see cref="SubFeatureDto" /> instance
        /// </returns>
        public SubFeatureDto GetDtoInstance()
        {
            // MonitorFeature must be set or loaded before this call, because a null parent throws
            // NullReferenceException while the DTO is built.
            return new SubFeatureDto
            {
                SubFeatureId = SubFeatureId,
                MonitorFeature = MonitorFeature.GetDtoInstance(false),
                SubFeatureEnum = SubFeatureEnum,
                SubFeatureName = SubFeatureName
            };
        }
    }
}
#endregion NameSpace
