/*
 * Reads and inserts Model rows through a DbLayerContext supplied by the caller, in the same way as
 * the other entity services. Lookups by id or by name return null when nothing matches, and Save
 * commits at once.
 */
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class ModelService : IModelService, IDatabaseService<Model>
    {
        private readonly DbLayerContext context;

        public ModelService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<Model> GetAll()
        {
            List<Model> items = new List<Model>();

            // Enumerating the set loads the whole table into a new list.
            foreach (Model item in context.Models)
            {
                items.Add(item);
            }

            return items;
        }

        public Model GetById(long id)
        {
            Model item = null;

            IQueryable<Model> items = context.Models.Where(x => x.ModelId == id);
            if (items.Any())
            {
                item = items.First();
            }

            return item;
        }

        /// <summary>
        /// Returns true in every case; an empty list still calls SaveChanges, which then has
        /// nothing to write.
        /// </summary>
        public bool Save(List<Model> items)
        {
            context.Models.AddRange(items);
            context.SaveChanges();
            return true;
        }

        public Model GetByModelName(string modelName)
        {
            Model item = null;

            // The database evaluates the name comparison; when several models share a name, First
            // returns one of them with no ordering applied.
            IQueryable<Model> items = context.Models.Where(x => x.ModelName == modelName);
            if (items.Any())
            {
                item = items.First();
            }

            return item;
        }
    }
}
