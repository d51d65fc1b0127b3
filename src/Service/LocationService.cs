/*
 * Reads and inserts Location rows through a DbLayerContext supplied by the caller. Lookups return
 * null when nothing matches, and Save writes immediately by calling SaveChanges.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class LocationService : ILocationService, IDatabaseService<Location>
    {
        private readonly DbLayerContext context;

        /// <summary>
        /// The context is kept for the service's lifetime, so every call shares its change
        /// tracking.
        /// </summary>
        public LocationService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<Location> GetAll()
        {
            List<Location> items = new List<Location>();

            foreach (Location item in context.Locations)
            {
                items.Add(item);
            }

            return items;
        }

        public Location GetById(long id)
        {
            Location item = null;

            // The query is deferred, so Any and First each run it against the store; when nothing
            // matches, item stays null.
            IQueryable<Location> items = context.Locations.Where(x => x.LocationId == id);
            if (items.Any())
            {
                item = items.First();
            }

            return item;
        }

        public Location GetByLocationName(string locationName)
        {
            Location item = null;

            // When several locations share a name, First returns one of them with no ordering
            // applied.
            IQueryable<Location> items = context.Locations.Where(x => x.LocationName == locationName);
            if (items.Any())
            {
                item = items.First();
            }

            return item;
        }

        /// <summary>
        /// Adds every item and commits them in one SaveChanges call; the result is always true, so
        /// failures only show up as exceptions.
        /// </summary>
        public bool Save(List<Location> items)
        {
            context.Locations.AddRange(items);
            context.SaveChanges();
            return true;
        }
    }
}
