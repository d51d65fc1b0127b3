/*
 * Declares Tag data access: unique-name lookup, save from a DTO, and delete by id or by unique
 * name.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface ITagService : IDatabaseService<Tag>
    {
        Tag GetByTagUniqueName(string tagUniqueName);
        /// <summary>
        /// The out parameter returns the stored tag entity.
        /// </summary>
        bool Save(TagDto tagDto, out Tag tag);
        bool Delete(long id);
        bool Delete(string tagUniqueName);
        /// <summary>
        /// Given monitor serial numbers, returns the tags linked to those monitors.
        /// </summary>
        List<Tag> GetTagMyMonitorSerialNumbers(List<string> monitorSerialNumbers);
    }
}
