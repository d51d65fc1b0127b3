/*
 * Declares storage for feature values, each addressed by a FeatureValueType plus an owning typeId.
 * It offers lookups, per-feature updates and deletes.
 */
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.Enum;
using System.Collections.Generic;

namespace IXVEVO.Displays.DbLayer.Service.IService
{
    public interface IFeatureValueService : IDatabaseService<FeatureValue>
    {
        /// <summary>
        /// Takes a DTO rather than the entity, so mapping happens inside the implementation.
        /// </summary>
        bool Save(FeatureValueDto featureValueDto);
        List<FeatureValue> GetFeatureValues(FeatureValueType featureValueType, long typeId);
        bool UpdateFeatureValue(FeatureValueType featureValueType, long typeId, long featureId, int newValue);
        /// <summary>
        /// This overload differs from the one above only in taking the new value as a string
        /// instead of an int.
        /// </summary>
        bool UpdateFeatureValue(FeatureValueType featureValueType, long typeId, long featureId, string newStringValue);
        bool Delete(long id);
        /// <summary>
        /// Removes all values under one type and typeId pair, unlike Delete, which takes a single
        /// row id.
        /// </summary>
        bool DeleteByType(FeatureValueType featureValueType, long typeId);
        /// <summary>
        /// Narrows the two-key lookup to one feature, given by its enum number.
        /// </summary>
        List<FeatureValue> GetFeatureValues(FeatureValueType featureValueType, long typeId, int featureEnum);
    }
}
