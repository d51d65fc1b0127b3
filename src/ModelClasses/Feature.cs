/*
 * Maps the Feature table, a lookup row with a database-assigned id and a unique integer
 * FeatureEnum, to and from FeatureDto. The DTO constructor and GetDtoInstance copy the same five
 * scalar fields in each direction. The MonitorFeatures collection, which links features to
 * monitors, starts empty and is never copied either way.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("Feature")]
    public class Feature
    {
        public Feature()
        {
            this.MonitorFeatures = new List<MonitorFeature>();
        }

        public Feature(FeatureDto featureDto)
        {
            this.MonitorFeatures = new List<MonitorFeature>();
            // A null DTO gives an entity with default values and only the empty collection, the
            // same as the parameterless constructor.
            if (featureDto != null)
            {
                this.FeatureId = featureDto.FeatureId;
                this.FeatureEnum = featureDto.FeatureEnum;
                this.FeatureName = featureDto.FeatureName;
                this.FeatureDesc = featureDto.FeatureDesc;
                this.FeatureType = featureDto.FeatureType;
            }
        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long FeatureId { get; set; }

        /// <summary>
        /// Unique index: the database rejects a second row with the same FeatureEnum on save.
        /// </summary>
        [Index(IsUnique = true)]
        public int FeatureEnum { get; set; }

        public string FeatureName { get; set; }

        public string FeatureDesc { get; set; }

        public Enum.FeatureType FeatureType { get; set; }

        public virtual ICollection<MonitorFeature> MonitorFeatures { get; set; }

        public FeatureDto GetDtoInstance()
        {

            return new FeatureDto
            {
                FeatureId = this.FeatureId,
                FeatureEnum = this.FeatureEnum,
                FeatureName = this.FeatureName,
                FeatureDesc = this.FeatureDesc,
                FeatureType = this.FeatureType

            };
        }
    }
}
