/*
 * Reads and inserts Firmware rows through a caller-supplied DbLayerContext. Its lookups by id and
 * by model plus version return the first match or null, and Save adds a batch and commits it in
 * one call.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;

namespace IXVEVO.Displays.DbLayer.Service
{
    public class FirmwareService : IFirmwareService
    {

        private readonly DbLayerContext context;

        public FirmwareService(DbLayerContext context)
        {
            this.context = context;
        }

        public List<Firmware> GetAll()
        {
            var resultList = new List<Firmware>();
            foreach (var firmware in context.Firmwares)
            {
                resultList.Add(firmware);
            }

            return resultList;
        }

        public Firmware GetById(long id)
        {
            Firmware result = null;

            var query = context.Firmwares.Where(x => x.FirmwareId == id);
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }

        public bool Save(List<Firmware> items)
        {
            context.Firmwares.AddRange(items);
            context.SaveChanges();
            return true;
        }

        /// <summary>
        /// A firmware is identified by its model's id together with an exact version string, so the
        /// same version on two models gives two separate rows. Firmware with no Model never
        /// matches.
        /// </summary>
        public Firmware GetByModelIdAndVersion(long modelId, string version)
        {
            Firmware result = null;

            var query = context.Firmwares.Where(x => x.Model != null && x.Model.ModelId == modelId && x.Version == version);
            if (query.Any())
            {
                result = query.First();
            }

            return result;
        }
    }
}
