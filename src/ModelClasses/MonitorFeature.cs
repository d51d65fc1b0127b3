/*
 * Maps the MonitorFeature join table, which links one Monitor to one Feature and owns that pair's
 * SubFeatures. The DTO constructor builds new Monitor and Feature entities from the DTO.
 * GetDtoInstance always includes the Feature but includes the Monitor only on request, which keeps
 * Monitor.GetDtoInstance from looping back through this method.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("MonitorFeature")]
    public class MonitorFeature
    {
        public MonitorFeature()
        {
            this.SubFeatures = new List<SubFeature>();
        }

        public MonitorFeature(MonitorFeatureDto monitorFeatureDto)
        {
            this.SubFeatures = new List<SubFeature>();
            if (monitorFeatureDto != null)
            {
                this.MonitorFeatureId = monitorFeatureDto.MonitorFeatureId;
                // Both constructors accept null, so a DTO without a Monitor or Feature still gives
                // empty, non-null entities rather than null navigations.
                this.Monitor = new Monitor(monitorFeatureDto.Monitor);
                this.Feature = new Feature(monitorFeatureDto.Feature);
            }
        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long MonitorFeatureId { get; set; }

        public long? MonitorId { get; set; }

        public virtual Monitor Monitor { get; set; }

        public long? FeatureId { get; set; }

        public virtual Feature Feature { get; set; }

        public virtual ICollection<SubFeature> SubFeatures { get; set; }

        public MonitorFeatureDto GetDtoInstance(bool supportLazyLoad = false)
        {
            MonitorFeatureDto monitorFeatureDto = new MonitorFeatureDto()
            {
                MonitorFeatureId = MonitorFeatureId
            };
            // Monitor.GetDtoInstance calls this with the default false; passing true from there
            // would make the two methods call each other endlessly.
            if (supportLazyLoad)
            {
                monitorFeatureDto.Monitor = Monitor?.GetDtoInstance();
            }
            monitorFeatureDto.Feature = Feature?.GetDtoInstance();
            return monitorFeatureDto;
        }
    }
}
