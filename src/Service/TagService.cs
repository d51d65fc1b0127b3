/*
 * Reads and writes Tag rows through a DbLayerContext supplied at construction, and every method
 * queries or saves through that one context. Lookups by id or unique name return the first match
 * or null, and each delete removes at most one match. The DTO save is an upsert keyed on
 * TagUniqueName that reuses the name lookup. A further query finds the tags attached to a set of
 * monitors by joining through MonitorTags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class TagService : ITagService
    {
        private readonly DbLayerContext context;

        public TagService(DbLayerContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Removes only the first row with this id and then saves; it returns true whether or not a
        /// row matched.
        /// </summary>
        public bool Delete(long id)
        {
            var tags = context.Tags.Where(x => x.TagId == id);
            if (tags.Any())
            {
                context.Tags.Remove(tags.First());
                context.SaveChanges();
            }

            return true;
        }

        /// <summary>
        /// Works like the id overload but matches on TagUniqueName; an unknown name leaves the
        /// database untouched and still returns true.
        /// </summary>
        public bool Delete(string tagUniqueName)
        {
            var tags = context.Tags.Where(x => x.TagUniqueName == tagUniqueName);
            if (tags.Any())
            {
                context.Tags.Remove(tags.First());
                context.SaveChanges();
            }

            return true;
        }

        /// <summary>
        /// Enumerates the whole Tags set into a new list.
        /// </summary>
        public List<Tag> GetAll()
        {
            List<Tag> list = new List<Tag>();
            foreach (Tag tag in context.Tags)
            {
                list.Add(tag);
            }

            return list;
        }

        /// <summary>
        /// Returns the first tag with this id, or null when none exists.
        /// </summary>
        public Tag GetById(long id)
        {
            Tag findTag = null;
            var tags = context.Tags.Where(x => x.TagId == id);
            if (tags.Any())
            {
                findTag = tags.First();
            }

            return findTag;
        }

        public Tag GetByTagUniqueName(string tagUniqueName)
        {
            Tag findTag = null;
            var tags = context.Tags.Where(x => x.TagUniqueName == tagUniqueName);
            if (tags.Any())
            {
                findTag = tags.First();
            }

            return findTag;
        }

        /// <summary>
        /// If a tag with the DTO's unique name exists, it is updated in place; otherwise a new Tag
        /// is added before its fields are set, so SaveChanges inserts it. Either way the out
        /// parameter holds the tracked entity, and the method returns true.
        /// </summary>
        public bool Save(TagDto tagDto, out Tag tag)
        {
            tag = GetByTagUniqueName(tagDto.TagUniqueName);
            if (tag == null)
            {
                tag = new Tag();
                context.Tags.Add(tag);
            }

            tag.TagName = tagDto.TagName;
            tag.TagUniqueName = tagDto.TagUniqueName;
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Adds every item as a new row without checking for existing unique names.
        /// </summary>
        public bool Save(List<Tag> items)
        {
            context.Tags.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Returns each tag linked through MonitorTags to a monitor whose serial number is in the
        /// list; a null or empty list gives an empty result without querying.
        /// </summary>
        public List<Tag> GetTagMyMonitorSerialNumbers(List<string> monitorSerialNumbers)
        {
            var list = new List<Tag>();
            if (monitorSerialNumbers?.Count > 0)
            {
                var foundTags = context.Tags
                                       .Join(context.MonitorTags, tag => tag.TagId, monitorTag => monitorTag.TagId, (tag, monitorTag) => new { tag, monitorTag })
                                       .Where(h => h.monitorTag.Monitor != null &&
                                                   monitorSerialNumbers
                                                       .Contains(h.monitorTag.Monitor.SerialNumber))
                                       .Select(h => h.tag).Distinct();
                // Distinct collapses a tag shared by several listed monitors; for example, one tag
                // on monitors A and B, with both serials passed, is returned once.
                if (foundTags?.Any() == true)
                {
                    foreach (Tag tag in foundTags)
                    {
                        list.Add(tag);
                    }
                }
            }

            return list;
        }
    }
}
