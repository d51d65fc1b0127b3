/*
 * Reads and writes the MonitorTags set of a shared DbLayerContext, where each row links one
 * monitor to one tag. Lookups filter by link id, by tag, or by monitor and tag together, and
 * return null or an empty list when nothing matches. Each write stages its change on the context
 * and calls SaveChanges in the same method, so every call commits on its own. The delete-by-pair
 * and delete-by-entity paths find the row through this service's own getters first, so they remove
 * the row the context loaded rather than the object passed in.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class MonitorTagService : IMonitorTagService
    {
        /// <summary>
        /// Supplied by the caller and shared with any other service built on it; nothing here
        /// disposes it.
        /// </summary>
        private readonly DbLayerContext context;

        public MonitorTagService(DbLayerContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Removes every link row for the tag with a single SaveChanges, and returns true whether
        /// or not any row existed.
        /// </summary>
        public bool DeleteByTag(long tagId)
        {
            var monitorTag = context.MonitorTags.Where(x => x.TagId == tagId);
            if (monitorTag.Any())
            {
                this.context.MonitorTags.RemoveRange(monitorTag);
                this.context.SaveChanges();
            }

            return true;
        }

        public List<MonitorTag> GetAll()
        {
            var result = new List<MonitorTag>();
            foreach (var item in this.context.MonitorTags)
            {
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Any tests for a match and First fetches it, so a missing id gives null rather than an
        /// exception.
        /// </summary>
        public MonitorTag GetById(long id)
        {
            MonitorTag monitorTag = null;
            var list = this.context.MonitorTags.Where(x => x.MonitorTagId == id);
            if (list.Any())
            {
                monitorTag = list.First();
            }

            return monitorTag;
        }

        /// <summary>
        /// Adds the link only when the tag id and monitor id are both positive and no row already
        /// pairs them. For example, Tag.TagId 5 with Monitor.MonitorId 3 is skipped if a row with
        /// TagId 5 and MonitorId 3 exists. A null link, Tag or Monitor makes the ?. chain null, and
        /// null &gt; 0 is false. Returns true in every case.
        /// </summary>
        public bool Save(MonitorTag monitorTag)
        {
            if (monitorTag?.Tag?.TagId > 0)
            {
                if (monitorTag.Monitor?.MonitorId > 0)
                {
                    var list = this.context.MonitorTags.Where(x => x.TagId == monitorTag.Tag.TagId
                    && x.MonitorId == monitorTag.Monitor.MonitorId);
#pragma warning disable CA1508 // Avoid dead conditional code
                    if (list?.Any() == false)
#pragma warning restore CA1508 // Avoid dead conditional code
                    {
                        this.context.MonitorTags.Add(monitorTag);
                        context.SaveChanges();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds all items with no duplicate check and commits them together.
        /// </summary>
        public bool Save(List<MonitorTag> items)
        {
            context.MonitorTags.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Rows with a null MonitorId or TagId never match; the first match or null is returned.
        /// </summary>
        public MonitorTag GetByMonitorAndTag(long monitorId, long tagId)
        {
            MonitorTag monitorTag = null;
            var list = this.context.MonitorTags.Where(x => x.MonitorId != null
            && x.MonitorId == monitorId
            && x.TagId != null
            && x.TagId == tagId);
            if (list.Any())
            {
                monitorTag = list.First();
            }

            return monitorTag;
        }

        public List<MonitorTag> GetByTagId(long tagId)
        {
            var list = new List<MonitorTag>();
            var monitorTagList = this.context.MonitorTags.Where(x => x.TagId != null
            && x.TagId == tagId);
            if (monitorTagList.Any())
            {
                list = monitorTagList.ToList();
            }

            return list;
        }

        /// <summary>
        /// Returns true only when a matching row was found and removed.
        /// </summary>
        public bool DeleteByMonitorAndTag(long monitorId, long tagId)
        {
            var isDeleted = false;
            var monitorTag = this.GetByMonitorAndTag(monitorId, tagId);
            if (monitorTag != null)
            {
                this.context.MonitorTags.Remove(monitorTag);
                this.context.SaveChanges();
                isDeleted = true;
            }

            return isDeleted;
        }

        /// <summary>
        /// Looks the row up by MonitorTagId; a null argument, an id of zero or less, or an unknown
        /// id returns false and changes nothing.
        /// </summary>
        public bool Delete(MonitorTag monitorTag)
        {
            bool isDeleted = false;
            MonitorTag tempMonitorTag = null;

            if (monitorTag != null)
            {
                if (monitorTag.MonitorTagId > 0)
                {
                    tempMonitorTag = this.GetById(monitorTag.MonitorTagId);
                }

                if (tempMonitorTag != null)
                {
                    this.context.MonitorTags.Remove(tempMonitorTag);
                    this.context.SaveChanges();
                    isDeleted = true;
                }
            }

            return isDeleted;
        }
    }
}
