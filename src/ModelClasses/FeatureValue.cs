/*
 * Maps the FeatureValue table: an integer value with a maximum and an optional string. Each row
 * carries a value type and a type id, and may be tied to a Feature through the nullable FeatureId.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("FeatureValue")]
    public class FeatureValue
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long FeatureValueId { get; set; }

        public Enum.FeatureValueType Type { get; set; }

        public long TypeId { get; set; }

        public long? FeatureId { get; set; }

        public virtual Feature Feature { get; set; }

        public int Value { get; set; }

        public int MaxValue { get; set; }

        public string StringValue { get; set; }

        public FeatureValueDto GetDtoInstance()
        {
            // Feature is dereferenced without a null check, so it must be loaded or set before
            // this call. The nested FeatureDto comes from Feature.GetDtoInstance.
            return new FeatureValueDto
            {
                FeatureValueId = FeatureValueId,
                Type = Type,
                TypeId = TypeId,
                Value = Value,
                MaxValue = MaxValue,
                StringValue = StringValue,
                Feature = Feature.GetDtoInstance()
            };
        }
    }
}
