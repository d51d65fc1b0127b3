/*
 * Maps the Model table, a uniquely named display model, to and from ModelDto by copying its id and
 * name. Both child collections, Monitors and Firmwares, start as empty lists in each constructor.
 * Neither is carried into or out of the DTO.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVEVO.Displays.DbLayer.ModelClasses
{
    [Table("Model")]
    public class Model
    {
        public Model()
        {
            this.Monitors = new List<Monitor>();
            this.Firmwares = new List<Firmware>();
        }

        public Model(ModelDto modelDto)
        {
            this.Monitors = new List<Monitor>();
            this.Firmwares = new List<Firmware>();
            if (modelDto != null)
            {
                ModelId = modelDto.ModelId;
                ModelName = modelDto.ModelName;
            }
        }
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ModelId { get; set; }
        /// <summary>
        /// Unique and capped at 100 characters, so each model name maps to one row.
        /// </summary>
        [StringLength(100)]
        [Index(IsUnique = true)]
        public string ModelName { get; set; }

        public virtual ICollection<Monitor> Monitors { get; set; }
        public virtual ICollection<Firmware> Firmwares { get; set; }

        public ModelDto GetDtoInstance()
        {
            return new ModelDto
            {
                ModelId = ModelId,
                ModelName = ModelName
            };
        }
    }
}
