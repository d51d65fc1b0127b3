/*
 * Stores FeatureValue rows, each tied to an owner by the pair Type and TypeId and usually to a
 * Feature. Besides plain reads and a batch insert, it upserts a single value from a
 * FeatureValueDto and lists values by owner, optionally narrowed by FeatureEnum. It also updates
 * the number or the string of one value and deletes one value or all of an owner's values. Every
 * write is committed straight away with SaveChanges on the shared context.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.Enum;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;
using IXVEVO.Displays.CommandEngine.DTO;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class FeatureValueService : IFeatureValueService
    {
        private readonly DbLayerContext context;

        public FeatureValueService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<FeatureValue> GetAll()
        {
            var resultList = new List<FeatureValue>();
            foreach (var featurevalue in context.FeatureValues)
            {
                resultList.Add(featurevalue);
            }

            return resultList;
        }

        public FeatureValue GetById(long id)
        {
            FeatureValue result = null;

            var query = context.FeatureValues.Where(x => x.FeatureValueId == id);
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }

        public bool Save(List<FeatureValue> items)
        {
            context.FeatureValues.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Upserts from a DTO. A null DTO saves nothing, and the method returns true in every case
        /// that does not throw.
        /// </summary>
        public bool Save(FeatureValueDto featureValueDto)
        {
            if (featureValueDto != null)
            {
                FeatureValue featureValue = null;
                // A positive id selects that row. If no row has that id, GetById gives null and a
                // new row is created below, which receives a fresh id instead.
                if (featureValueDto.FeatureValueId > 0)
                {
                    featureValue = GetById(featureValueDto.FeatureValueId);
                }
                else if (featureValueDto.Feature != null)
                {
                    var featureEnum = featureValueDto.Feature.FeatureEnum;
                    // With no id, the owner plus FeatureEnum picks the row, so saving Type T,
                    // TypeId 5 and enum 3 twice updates the same row instead of adding a second
                    // one.
                    var queryFeatureValue =
                        context.FeatureValues.Where(
                            x => x.Type == featureValueDto.Type && x.TypeId == featureValueDto.TypeId && x.Feature != null && x.Feature.FeatureEnum == featureEnum);
                    if (queryFeatureValue.Any())
                    {
                        featureValue = queryFeatureValue.First();
                    }
                }

                if (featureValue == null)
                {
                    featureValue = new FeatureValue();
                }

                // Runs on the same context, so a Feature found here is already tracked and is
                // linked rather than inserted again.
                IFeatureService featureService = new FeatureService(this.context);

                Feature foundFeature = null;
                if (featureValueDto.Feature != null)
                {
                    foundFeature = featureService.GetByFeatureEnum(featureValueDto.Feature.FeatureEnum);
                    featureValue.Feature = foundFeature;
                }

                // No Feature with this enum exists yet, so a new one is built from the DTO and
                // inserted together with the value on SaveChanges. When the DTO has no Feature,
                // the row keeps whatever Feature it had.
                if (foundFeature == null && featureValueDto.Feature != null)
                {
                    featureValue.Feature = new Feature()
                    {
                        FeatureEnum = featureValueDto.Feature.FeatureEnum,
                        FeatureName = featureValueDto.Feature.FeatureName,
                        FeatureDesc = featureValueDto.Feature.FeatureDesc,
                        FeatureType = featureValueDto.Feature.FeatureType
                    };
                }
                featureValue.Type = featureValueDto.Type;
                featureValue.TypeId = featureValueDto.TypeId;
                featureValue.Value = featureValueDto.Value;
                featureValue.MaxValue = featureValueDto.MaxValue;
                featureValue.StringValue = featureValueDto.StringValue;

                // Rows loaded above have a non-zero key and are already tracked, so only a
                // brand-new row has to be added before saving.
                if (featureValue.FeatureValueId == 0)
                {
                    context.FeatureValues.Add(featureValue);
                }

                context.SaveChanges();
            }
            return true;
        }

        /// <summary>
        /// Returns all values of one owner, as an empty list rather than null when it has none.
        /// </summary>
        public List<FeatureValue> GetFeatureValues(FeatureValueType featureValueType, long typeId)
        {
            var resultList = new List<FeatureValue>();
            var query = context.FeatureValues.Where(featureValue => featureValue.Type == featureValueType && featureValue.TypeId == typeId);
            if (query.Any())
            {
                resultList.AddRange(query);
            }

            return resultList;
        }

        /// <summary>
        /// The filter excludes rows without a Feature, so only values linked to a feature with this
        /// enum are returned.
        /// </summary>
        public List<FeatureValue> GetFeatureValues(FeatureValueType featureValueType, long typeId, int featureEnum)
        {
            var resultList = new List<FeatureValue>();
            var query = context.FeatureValues.Where(featureValue => featureValue.Type == featureValueType && featureValue.TypeId == typeId && featureValue.Feature != null && featureValue.Feature.FeatureEnum == featureEnum);
            if (query.Any())
            {
                resultList.AddRange(query);
            }

            return resultList;
        }

        /// <summary>
        /// Matches by FeatureId, not by FeatureEnum, and changes only Value on the first match. It
        /// returns false and creates nothing when the owner has no value for that feature.
        /// </summary>
        public bool UpdateFeatureValue(
            FeatureValueType featureValueType,
            long typeId,
            long featureId,
            int newValue
        )
        {
            bool result = false;
            var query = context.FeatureValues.Where(x => x.Type == featureValueType && x.TypeId == typeId && x.FeatureId == featureId);
            if (query.Any())
            {
                var current = query.First();
                current.Value = newValue;
                context.SaveChanges();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same lookup as the integer overload, but it writes StringValue and leaves Value
        /// unchanged.
        /// </summary>
        public bool UpdateFeatureValue(
            FeatureValueType featureValueType,
            long typeId,
            long featureId,
            string newStringValue
        )
        {
            bool result = false;
            var query = context.FeatureValues.Where(x => x.Type == featureValueType && x.TypeId == typeId && x.FeatureId == featureId);
            if (query.Any())
            {
                var featureValue = query.First();
                featureValue.StringValue = newStringValue;
                context.SaveChanges();
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Returns true whether or not a row with this id existed.
        /// </summary>
        public bool Delete(long id)
        {
            var query = context.FeatureValues.Where(x => x.FeatureValueId == id);
            if (query.Any())
            {
                context.FeatureValues.Remove(query.First());
                context.SaveChanges();
            }
            return true;
        }
        /// <summary>
        /// Removes every value of the owner in one SaveChanges. An owner with no values is left
        /// alone, and true is still returned.
        /// </summary>
        public bool DeleteByType(FeatureValueType featureValueType, long typeId)
        {
            var query = context.FeatureValues.Where(x => x.Type == featureValueType && x.TypeId == typeId);
            if (query.Any())
            {
                context.FeatureValues.RemoveRange(query);
                context.SaveChanges();
            }
            return true;
        }
    }
}
