/*
 * Stores and queries display monitor records through one shared database context, and builds
 * dashboard counts from them. Saving a DTO finds an existing monitor by id or serial number. It
 * then copies the scalar fields and resolves the host PC, location, model, firmware and feature
 * links by name or enum, reusing stored rows and creating new ones otherwise, before one
 * SaveChanges. Searches take a dictionary of numeric keys mapped to values: one key queries the
 * database directly, while several keys load every monitor and narrow that list step by step.
 * Deletion first removes dependent profiles, schedulers, features and tags through their own
 * services, then the monitor itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.CommandEngine.DTO.DashBoardStatus;
using IXVEVO.Displays.CommandEngine.DashBoardStatus;
using IXVEVO.Displays.DbLayer.ModelClasses;
using IXVEVO.Displays.DbLayer.Service.IService;
using IXVEVO.Displays.Enum;

namespace IXVEVO.Displays.DbLayer.Service
{
    /// <summary>
    /// Implements the monitor-specific interface and the generic database service contract over
    /// Monitor entities; every helper service created inside it is given the same context, so
    /// lookups and new rows are tracked together.
    /// </summary>
    public class MonitorService : IMonitorService, IDatabaseService<Monitor>
    {
        /// <summary>
        /// Shared unit of work; entities returned by the helper services built in the Fill methods
        /// and in DeleteForeignKeyReference are tracked by this same context and written by its
        /// next SaveChanges.
        /// </summary>
        private readonly DbLayerContext context;

        public MonitorService(DbLayerContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Adds every monitor as a new row and commits them in one SaveChanges; it does no lookup
        /// for existing rows and returns true whenever no exception is thrown.
        /// </summary>
        public bool Save(List<Monitor> monitors)
        {
            context.Monitors.AddRange(monitors);
            context.SaveChanges();
            return true;
        }

        public List<Monitor> GetAll()
        {
            var monitors = new List<Monitor>();
            // Enumerating the set runs one query and copies every row into a list, so the whole
            // table is held in memory and no further query can be composed on the result.
            foreach (var item in context.Monitors)
            {
                monitors.Add(item);
            }
            return monitors;
        }

        /// <summary>
        /// Returns the first monitor with the id, or null when there is none; Any and First each
        /// run a query, so a successful lookup reaches the database twice.
        /// </summary>
        public Monitor GetById(long id)
        {
            Monitor monitor = null;
            var foundMonitor = context.Monitors.Where(x => x.MonitorId == id);
            if (foundMonitor.Any())
            {
                monitor = foundMonitor.First();
            }
            return monitor;
        }

        /// <summary>
        /// Same pattern as GetById but keyed on serial number; if several rows share a serial
        /// number, whichever the database returns first is used.
        /// </summary>
        public Monitor GetBySerialNumber(string serialNumber)
        {
            Monitor monitor = null;
            var foundMonitor = context.Monitors.Where(x => x.SerialNumber == serialNumber);
            if (foundMonitor.Any())
            {
                monitor = foundMonitor.First();
            }
            return monitor;
        }

        /// <summary>
        /// Inserts or updates one monitor from a DTO and reports success; savedMonitor stays null
        /// and the result is false for a null DTO or an empty serial number.
        /// </summary>
        public bool Save(MonitorDto monitorDto, out Monitor savedMonitor)
        {
            savedMonitor = null;
            bool isSaveSuccess = false;
            if (monitorDto != null)
            {
                Monitor currentMonitor = null;
                // A positive id takes precedence over the serial number; with id 0 the serial
                // number decides, so a DTO for a known serial number updates that row instead of
                // adding a second one.
                if (monitorDto.MonitorId > 0)
                {
                    currentMonitor = GetById(monitorDto.MonitorId);
                }
                else
                {
                    currentMonitor = GetBySerialNumber(monitorDto.SerialNumber);
                }
                // When nothing matched, an unsaved Monitor is prepared; it is added to the context
                // further down only if the serial number check passes.
                if(currentMonitor == null)
                {
                    currentMonitor = new Monitor();
                }

                var saveMonitor = currentMonitor;
                // A non-empty serial number is required before anything is written; without one,
                // the found or new monitor is left unchanged and nothing is saved.
                if (!string.IsNullOrEmpty(monitorDto.SerialNumber))
                {
                    FillMonitor(monitorDto, ref saveMonitor);
                    // A positive id means the monitor came from a query on this context, so
                    // SaveChanges alone writes the copied fields; a new monitor must be added to
                    // the set first.
                    if (saveMonitor.MonitorId > 0)
                    {
                        context.SaveChanges();
                    }
                    else
                    {
                        context.Monitors.Add(saveMonitor);
                        context.SaveChanges();
                    }
                    savedMonitor = saveMonitor;
                    isSaveSuccess = true;
                }
            }
            return isSaveSuccess;
        }

        /// <summary>
        /// Builds the dashboard from three separate aggregates, each of which queries the database
        /// on its own and counts only monitors whose IsValid equals Valid.
        /// </summary>
        public DashBoardStatusDto GetDashBoardStatus(string hpManufactureNames)
        {
            var dashBoardStatus = new DashBoardStatusDto
            {
                Manufacture = GetManufactureCount(hpManufactureNames),
                DisplayStatus = GetDisplayStatusCount(),
                BackLightHours = GetBackLightHoursCount()
            };
            return dashBoardStatus;
        }

        /// <summary>
        /// Filters monitors by a dictionary whose keys are MonitorSearchKey values written as
        /// numeric strings; a null or empty dictionary returns an empty list, and a non-numeric key
        /// makes Convert.ToInt32 throw.
        /// </summary>
        public List<Monitor> GetByCriteria(Dictionary<string, string> criteria, string hpManufactureNames)
        {
            List<Monitor> monitors = new List<Monitor>();
            // With two or more criteria, every monitor is loaded once and each criterion narrows
            // the in-memory list in dictionary order, so the result is the intersection of all the
            // filters.
            if (criteria?.Count > 1)
            {
                monitors = GetAll();
                foreach (KeyValuePair<string, string> criteriaItem in criteria)
                {
                    // Once a filter leaves nothing, the remaining criteria are skipped, since they
                    // could only narrow an empty list; keys that match no case leave the list as
                    // it is.
                    if (monitors.Count > 0)
                    {
                        switch (Convert.ToInt32(criteriaItem.Key))
                        {
                            case (int)MonitorSearchKey.Manufacture:
                                monitors = GetManufactureSearch(hpManufactureNames, criteriaItem.Value, monitors);
                                break;
                            case (int)MonitorSearchKey.DisplayStatus:
                                monitors = GetDisplayStatusSearch(criteriaItem.Value, monitors);
                                break;
                            case (int)MonitorSearchKey.BackLightHours:
                                monitors = GetBackLightHoursSearch(criteriaItem.Value, monitors);
                                break;
                            case (int)MonitorSearchKey.GenericSearch:
                                monitors = GetMonitorGenericSearch(criteriaItem.Value, monitors);
                                break;
                            case (int)MonitorSearchKey.IdWithStartAndEndValue:
                                // The value holds both bounds separated by '#', so "10#25" gives
                                // startValue 10 and endValue 25; a value without '#' fails on
                                // search[1], and a non-numeric part fails in Convert.ToInt64.
                                var search = criteriaItem.Value.Split('#');
                                long startValue = Convert.ToInt64(search[0]);
                                long endValue = Convert.ToInt64(search[1]);
                                monitors = GetIdWithStartAndEndValue(startValue, endValue, monitors);
                                break;
                        }
                    }
                }
            }
            else if (criteria?.Count == 1)
            {
                MonitorSearchKey criteriaKey = (MonitorSearchKey)Convert.ToInt32(criteria.First().Key);
                string searchValue = criteria.First().Value;
                switch (criteriaKey)
                {
                    case MonitorSearchKey.Manufacture:
                        monitors = GetManufactureSearch(hpManufactureNames, searchValue);
                        break;
                    case MonitorSearchKey.DisplayStatus:
                        monitors = GetDisplayStatusSearch(searchValue);
                        break;
                    case MonitorSearchKey.BackLightHours:
                        monitors = GetBackLightHoursSearch(searchValue);
                        break;
                    case MonitorSearchKey.GenericSearch:
                        monitors = GetMonitorGenericSearch(searchValue);
                        break;
                    case MonitorSearchKey.IdWithStartAndEndValue:
                        var search = searchValue.Split('#');
                        long startValue = Convert.ToInt64(search[0]);
                        long endValue = Convert.ToInt64(search[1]);
                        monitors = GetIdWithStartAndEndValue(startValue, endValue);
                        break;
                    default:
                        break;
                }
            }
            return monitors;
        }

        /// <summary>
        /// Deletes the stored monitor that matches the given one by id, or by serial number when
        /// the id is not positive; returns false when neither identifies a stored row.
        /// </summary>
        public bool Delete(Monitor monitor)
        {
            bool isDeleteSuccess = false;
            Monitor currentMonitor = null;
            if (monitor != null)
            {
                if (monitor.MonitorId > 0)
                {
                    currentMonitor = GetById(monitor.MonitorId);
                }
                else if (!string.IsNullOrEmpty(monitor.SerialNumber))
                {
                    currentMonitor = GetBySerialNumber(monitor.SerialNumber);
                }
                if (currentMonitor != null)
                {
                    // Dependent rows go first, so no profile, scheduler, feature or tag still
                    // refers to the monitor when it is removed.
                    DeleteForeignKeyReference(currentMonitor);
                    context.Monitors.Remove(currentMonitor);
                    context.SaveChanges();
                    isDeleteSuccess = true;
                }
            }
            return isDeleteSuccess;
        }

        /// <summary>
        /// The order matters: FillFirmware needs monitor.Model, which FillModel sets from the DTO,
        /// so running FillFirmware first would skip the firmware of a monitor that has no model
        /// yet.
        /// </summary>
        private void FillMonitor(MonitorDto monitorDto, ref Monitor monitor)
        {
            FillNormalFields(monitorDto, ref monitor);
            FillHostPc(monitorDto, ref monitor);
            FillLocation(monitorDto, ref monitor);
            FillModel(monitorDto, ref monitor);
            FillFirmware(monitorDto, ref monitor);
            FillMonitorFeature(monitorDto, ref monitor);
        }

        /// <summary>
        /// Copies every scalar field from the DTO, nulls and defaults included, so a partly filled
        /// DTO overwrites stored values; the id and the navigation properties are handled by the
        /// other Fill methods.
        /// </summary>
        private void FillNormalFields(MonitorDto monitorDto, ref Monitor monitor)
        {
            monitor.SerialNumber = monitorDto.SerialNumber;
            monitor.PartNumber = monitorDto.PartNumber;
            monitor.Manufacture = monitorDto.Manufacture;
            monitor.ProductNameDescription = monitorDto.ProductNameDescription;
            monitor.YoM = monitorDto.YoM;
            monitor.BackLightHours = monitorDto.BackLightHours;
            monitor.DisplayStatus = monitorDto.DisplayStatus;
            monitor.VcpCommandStatus = monitorDto.VcpCommandStatus;
            monitor.DeviceName = monitorDto.DeviceName;
            monitor.Uid = monitorDto.Uid;
            monitor.EdidBlock = monitorDto.EdidBlock;
            monitor.ActiveStatus = monitorDto.ActiveStatus;
            monitor.Resolution = monitorDto.Resolution;
            monitor.IsPrimary = monitorDto.IsPrimary;
            monitor.UserFriendlyName = monitorDto.UserFriendlyName;
            monitor.DscString = monitorDto.DscString;
            monitor.SerialNumberId = monitorDto.SerialNumberId;
            monitor.ProductCodeId = monitorDto.ProductCodeId;
            monitor.ProductCodeIdString = monitorDto.ProductCodeIdString;
            monitor.EdidVersion = monitorDto.EdidVersion;
            monitor.IsDigital = monitorDto.IsDigital;
            monitor.ScreenSize = monitorDto.ScreenSize;
            monitor.IsValid = monitorDto.IsValid;
            monitor.LastActiveUserName = monitorDto.LastActiveUserName;
            monitor.IsLegacy = monitorDto.IsLegacy;
            monitor.IsHpManufactured = monitorDto.IsHpManufactured;
        }

        /// <summary>
        /// Links the monitor to the host PC with the DTO's machine name, reusing a stored one or
        /// creating a new one, and overwrites that PC's details with the DTO values; a null HostPc
        /// in the DTO leaves the current link as it is.
        /// </summary>
        private void FillHostPc(MonitorDto monitorDto, ref Monitor monitor)
        {
            if (monitorDto.HostPc != null)
            {
                // The helper service shares this context, so a PC it finds is tracked here and
                // written by the SaveChanges in Save.
                IHostPcService hostPcService = new HostPcService(context);
                var foundHostPc = hostPcService.GetByHostName(monitorDto.HostPc.MachineName);
                if (foundHostPc == null)
                {
                    monitor.HostPc = new HostPc();
                }
                else
                {
                    // For a stored PC both the foreign key and the navigation are set; a new PC
                    // has no key yet, so only the navigation ties it to the monitor.
                    monitor.HostPcId = foundHostPc.HostPcId;
                    monitor.HostPc = foundHostPc;
                }
                monitor.HostPc.DomainName = monitorDto.HostPc.DomainName;
                monitor.HostPc.MachineName = monitorDto.HostPc.MachineName;
                monitor.HostPc.HostIp = monitorDto.HostPc.HostIp;
                monitor.HostPc.LoggedInUser = monitorDto.HostPc.LoggedInUser;
                monitor.HostPc.ServerIp = monitorDto.HostPc.ServerIp;
                monitor.HostPc.ServerName = monitorDto.HostPc.ServerName;
                // A newly created HostPc may have no collection yet, so one is created before the
                // membership check below.
                if(monitor.HostPc.Monitors == null)
                {
                    monitor.HostPc.Monitors = new List<Monitor>();
                }
                // A stored monitor is added only when the PC's list does not already hold its id;
                // a new monitor (id 0) or an empty list always takes the add branch.
                if (monitor.MonitorId > 0 && monitor.HostPc.Monitors.Count > 0)
                {
                    var monitorId = monitor.MonitorId;
                    var isMonitorExist = monitor.HostPc.Monitors.Where(x => x.MonitorId == monitorId).Any();
                    if (!isMonitorExist)
                    {
                        monitor.HostPc.Monitors.Add(monitor);
                    }
                }
                else
                {
                    monitor.HostPc.Monitors.Add(monitor);
                }
                
            }
        }

        /// <summary>
        /// Same reuse-or-create pattern as FillHostPc, keyed on location name; here Location is
        /// first given the lookup result and is replaced with a new Location when that result is
        /// null.
        /// </summary>
        private void FillLocation(MonitorDto monitorDto, ref Monitor monitor)
        {
            if (monitorDto.Location != null)
            {
                ILocationService locationService = new LocationService(context);
                var foundLocation = locationService.GetByLocationName(monitorDto.Location.LocationName);
                monitor.Location = foundLocation;
                if (foundLocation == null)
                {
                    monitor.Location = new Location();
                }
                else
                {
                    monitor.LocationId = monitor.Location.LocationId;
                }
                monitor.Location.LocationName = monitorDto.Location.LocationName;
                monitor.Location.LocDesc = monitorDto.Location.LocDesc;
                if (monitor.Location.Monitors == null)
                {
                    monitor.Location.Monitors = new List<Monitor>();
                }
                if (monitor.MonitorId > 0 && monitor.Location.Monitors.Count > 0)
                {
                    var monitorId = monitor.MonitorId;
                    var isMonitorExist = monitor.Location.Monitors.Where(x => x.MonitorId == monitorId).Any();
                    if (!isMonitorExist)
                    {
                        monitor.Location.Monitors.Add(monitor);
                    }
                }
                else
                {
                    monitor.Location.Monitors.Add(monitor);
                }

            }
        }

        /// <summary>
        /// Resolves the model by name with the same reuse-or-create pattern; the model it leaves on
        /// monitor.Model is the one FillFirmware attaches firmware to.
        /// </summary>
        private void FillModel(MonitorDto monitorDto, ref Monitor monitor)
        {
            if (monitorDto.Model != null)
            {
                IModelService modelService = new ModelService(context);
                var foundModel = modelService.GetByModelName(monitorDto.Model.ModelName);
                monitor.Model = foundModel;
                if (foundModel == null)
                {
                    monitor.Model = new Model();
                }
                else
                {
                    monitor.ModelId = monitor.Model.ModelId;
                }
                monitor.Model.ModelName = monitorDto.Model.ModelName;
                if (monitor.Model.Monitors == null)
                {
                    monitor.Model.Monitors = new List<Monitor>();
                }
                if (monitor.MonitorId > 0 && monitor.Model.Monitors.Count > 0)
                {
                    var monitorId = monitor.MonitorId;
                    var isMonitorExist = monitor.Model.Monitors.Where(x => x.MonitorId == monitorId).Any();
                    if (!isMonitorExist)
                    {
                        monitor.Model.Monitors.Add(monitor);
                    }
                }
                else
                {
                    monitor.Model.Monitors.Add(monitor);
                }

            }
        }

        /// <summary>
        /// Runs only when the DTO has firmware and the monitor already has a model; with no model,
        /// the DTO's firmware data is ignored.
        /// </summary>
        private void FillFirmware(MonitorDto monitorDto, ref Monitor monitor)
        {
            if (monitorDto.Firmware != null && monitor.Model != null)
            {
                List<Firmware> foundFirmwares = new List<Firmware>();
                // An existing firmware is reused only when it has the same Version under a stored
                // model. Otherwise a new Firmware row is created, also for a stored monitor, whose
                // current firmware may be shared with other monitors.
                if(monitor.Model.ModelId > 0 && monitor.Model.Firmwares != null)
                {
                    // Firmware is matched by version only among the firmware already in the
                    // model's collection.
                    foundFirmwares = monitor.Model.Firmwares.Where(x => x.Version == monitorDto.Firmware.Version).ToList();
                    if (foundFirmwares.Any())
                    {
                        monitor.Firmware = foundFirmwares.First();
                    }
                }
                if (!foundFirmwares.Any())
                {
                    monitor.Firmware = new Firmware();
                }
                else
                {
                    // For reused firmware the key is copied as well, so the monitor's foreign key
                    // and navigation agree.
                    monitor.FirmwareId = monitor.Firmware.FirmwareId;
                }
                // Version and LastUpdate are overwritten on the chosen firmware, whether it was
                // reused or newly created.
                monitor.Firmware.Version = monitorDto.Firmware.Version;
                // A new model has ModelId 0, so for it only the navigation on the next line ties
                // the firmware to the model; a stored model also has its key copied.
                if(monitor.ModelId > 0)
                {
                    monitor.Firmware.ModelId = monitor.ModelId;
                }
                monitor.Firmware.Model = monitor.Model;
                monitor.Firmware.LastUpdate = monitorDto.Firmware.LastUpdate;
                if (monitor.Model.Firmwares == null)
                {
                    monitor.Model.Firmwares = new List<Firmware>();
                }
                if (monitor.Model.ModelId > 0 && monitor.Model.Firmwares.Count > 0)
                {
                    var modelId = monitor.Model.ModelId;
                    var isModelExist = monitor.Model.Firmwares.Where(x => x.Model.ModelId == modelId).Any();
                    if (!isModelExist)
                    {
                        monitor.Model.Firmwares.Add(monitor.Firmware);
                    }
                }
                else
                {
                    monitor.Model.Firmwares.Add(monitor.Firmware);
                }
            }
        }

        /// <summary>
        /// Applies the feature DTOs grouped by feature enum; the break after the first DTO with a
        /// non-null Feature means only that DTO is used for each enum, so two DTOs with the same
        /// FeatureEnum produce one link, taken from the earlier one.
        /// </summary>
        private void FillMonitorFeature(MonitorDto monitorDto, ref Monitor monitor) 
        {
            if(monitorDto.MonitorFeatures != null)
            {
                // DTOs with a null Feature fall in one group, which the null check inside the loop
                // skips.
                var uniqueGroups = monitorDto.MonitorFeatures.GroupBy(uniqueFeatureDto => uniqueFeatureDto.Feature?.FeatureEnum);
                foreach(var uniqueFeatures in uniqueGroups)
                {
                    foreach(MonitorFeatureDto monitorFeatureDto in uniqueFeatures)
                    {
                        if (monitorFeatureDto.Feature != null)
                        {
                            MonitorFeature monitorFeature = null;
                            var monitorId = monitor.MonitorId;
                            // A stored monitor reuses its existing link for the same feature enum;
                            // a new monitor, or one with no links, always gets a new
                            // MonitorFeature.
                            if (monitorId > 0 && monitor.MonitorFeatures != null && monitor.MonitorFeatures.Count > 0)
                            {
                                var foundMonitorFeature = monitor.MonitorFeatures.Where(x => x.Monitor != null &&
                                                                                        x.Monitor.MonitorId == monitorId && x.Feature != null &&
                                                                                        x.Feature.FeatureEnum == monitorFeatureDto.Feature.FeatureEnum).ToList();
                                if (foundMonitorFeature.Any())
                                {
                                    monitorFeature = foundMonitorFeature.First();
                                }
                            }
                            if (monitorFeature == null)
                            {
                                monitorFeature = new MonitorFeature();
                                // If the monitor has no feature collection, the new link is not
                                // added to it here; it stays reachable through its Monitor
                                // property and through the Feature's MonitorFeatures list filled
                                // in AddFeature.
                                monitor.MonitorFeatures?.Add(monitorFeature);
                            }
                            if (monitor.MonitorId > 0)
                            {
                                monitorFeature.MonitorId = monitor.MonitorId;
                            }
                            monitorFeature.Monitor = monitor;
                            AddFeature(monitorFeatureDto.Feature, ref monitorFeature);
                            // Sub-feature DTOs are matched to this link by feature enum, so each
                            // sub-feature goes under the link whose Feature has the same enum as
                            // the sub-feature's parent.
                            if (monitorDto.SubFeatures != null)
                            {
                                var subFeaturesWhere = monitorDto.SubFeatures.Where(x => x.MonitorFeature?.Feature != null &&
                                                                          monitorFeature.Feature != null &&
                                                                          x.MonitorFeature.Feature.FeatureEnum == monitorFeature.Feature.FeatureEnum);
                                if (subFeaturesWhere.Any())
                                {
                                    foreach (var subFeature in subFeaturesWhere)
                                    {
                                        AddSubFeature(subFeature, ref monitorFeature);
                                    }
                                }
                            }
                            // Leaves the group after its first usable DTO, so the same feature
                            // enum is never linked twice in one call.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the Feature row by enum, reusing a stored one or creating a new one, overwrites
        /// its name, description and type from the DTO, and links both sides; it relies on
        /// feature.MonitorFeatures being non-null, also on a newly created Feature.
        /// </summary>
        private void AddFeature(FeatureDto featureDto, ref MonitorFeature monitorFeature)
        {
            IFeatureService featureService = new FeatureService(context);
            Feature feature = featureService.GetByFeatureEnum(featureDto.FeatureEnum);
            if (feature == null)
            {
                feature = new Feature();
            }
            else
            {
                monitorFeature.FeatureId = feature.FeatureId;
            }
            monitorFeature.Feature = feature;
            feature.FeatureEnum = featureDto.FeatureEnum;
            feature.FeatureName = featureDto.FeatureName;
            feature.FeatureDesc = featureDto.FeatureDesc;
            feature.FeatureType = featureDto.FeatureType;
            // The Contains check keeps the same link from being added twice when an existing link
            // of a stored monitor is processed again.
            if (!feature.MonitorFeatures.Contains(monitorFeature))
            {
                feature.MonitorFeatures.Add(monitorFeature);
            }
        }

        /// <summary>
        /// Updates the sub-feature with the same enum under the link, or adds a new one;
        /// monitorFeature.SubFeatures must be non-null.
        /// </summary>
        private void AddSubFeature(SubFeatureDto subFeatureDto, ref MonitorFeature monitorFeature)
        {
            SubFeature foundSubFeature = null;
            var subFeatures = monitorFeature.SubFeatures.Where(x => x.SubFeatureEnum == subFeatureDto.SubFeatureEnum).ToList();
            if (subFeatures.Any())
            {
                foundSubFeature = subFeatures.First();
            }
            if (foundSubFeature == null)
            {
                foundSubFeature = new SubFeature();
                monitorFeature.SubFeatures.Add(foundSubFeature);
            }
            // A new link has MonitorFeatureId 0, so the key is copied only for stored links, and
            // the navigation on the next line carries the relation otherwise.
            if (monitorFeature.MonitorFeatureId > 0)
            {
                foundSubFeature.MonitorFeatureId = monitorFeature.MonitorFeatureId;
            }
            foundSubFeature.MonitorFeature = monitorFeature;
            foundSubFeature.SubFeatureEnum = subFeatureDto.SubFeatureEnum;
            foundSubFeature.SubFeatureName = subFeatureDto.SubFeatureName;
        }

        /// <summary>
        /// Counts valid monitors whose Manufacture exactly equals one of the comma-separated names;
        /// the entries are not trimmed, so "A, B" gives "A" and " B", and a monitor with "B" does
        /// not match.
        /// </summary>
        private ManufactureDto GetManufactureCount(string hpManufactureNames)
        {
            var manufactureDto = new ManufactureDto();
            if (!string.IsNullOrEmpty(hpManufactureNames))
            {
                var manufactureNames = hpManufactureNames.Split(',').Where(x => x.Trim().Length > 0).ToList();
                var monitors = (from monitor in context.Monitors
                                join manufacture in manufactureNames on monitor.Manufacture equals manufacture
                                select new { monitor, manufacture }).Where(x => x.monitor.IsValid == (int)IsValidValue.Valid)
                                                                     .Select(x => x.monitor);
                // When nothing matches, HpMonitorCount is written as 0 only if the table has rows;
                // with an empty table, or null or empty names, the DTO is returned as it was
                // created.
                if (monitors.Any())
                {
                    manufactureDto.HpMonitorCount = monitors.Count();
                }
                else
                {
                    if (context.Monitors.Count() > 0)
                    {
                        manufactureDto.HpMonitorCount = 0;
                    }
                }
            }
            return manufactureDto;
        }

        /// <summary>
        /// Counts valid monitors for each display status with one Any and one Count query per
        /// status; a status with no monitors leaves its field as the DTO was created.
        /// </summary>
        private DisplayStatusDto GetDisplayStatusCount()
        {
            var displayStatus = new DisplayStatusDto();
            var allOnCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                         x.DisplayStatus == DisplayStatus.On);
            if (allOnCount.Any())
            {
                displayStatus.OnCount = allOnCount.Count();
            }
            var allStandByCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                              x.DisplayStatus == DisplayStatus.StandBy);
            if (allStandByCount.Any())
            {
                displayStatus.StandbyCount = allStandByCount.Count();
            }
            var allSuspendCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                              x.DisplayStatus == DisplayStatus.Suspend);
            if (allSuspendCount.Any())
            {
                displayStatus.SuspendCount = allSuspendCount.Count();
            }
            var allOffCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                          x.DisplayStatus == DisplayStatus.Off);
            if (allOffCount.Any())
            {
                displayStatus.OffCount = allOffCount.Count();
            }
            // Monitors whose status is Unknown are reported under DisconnectedCount.
            var allDisconnectedCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                                   x.DisplayStatus == DisplayStatus.Unknown);
            if (allDisconnectedCount.Any())
            {
                displayStatus.DisconnectedCount = allDisconnectedCount.Count();
            }
            return displayStatus;
        }

        /// <summary>
        /// Sorts valid monitors into backlight-hour buckets (0,720], (720,2160], (2160,4320],
        /// (4320,8640] and above 8640, so each positive value falls in exactly one bucket; 800
        /// hours counts in ThreeMonthCount, exactly 720 in OneMonthCount, and zero or negative
        /// hours in none.
        /// </summary>
        private BackLightHoursDto GetBackLightHoursCount()
        {
            var backLightHours = new BackLightHoursDto();
            var oneMonthCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                            x.BackLightHours > 0 && x.BackLightHours <= 720);
            if (oneMonthCount.Any())
            {
                backLightHours.OneMonthCount = oneMonthCount.Count();
            }
            var threeMonthCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                              x.BackLightHours > 720 && x.BackLightHours <= 2160);
            if (threeMonthCount.Any())
            {
                backLightHours.ThreeMonthCount = threeMonthCount.Count();
            }
            var sixMonthCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                            x.BackLightHours > 2160 && x.BackLightHours <= 4320);
            if (sixMonthCount.Any())
            {
                backLightHours.SixMonthCount = sixMonthCount.Count();
            }
            var upToOneYearCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                               x.BackLightHours > 4320 && x.BackLightHours <= 8640);
            if (upToOneYearCount.Any())
            {
                backLightHours.UpToOneYearCount = upToOneYearCount.Count();
            }
            var aboveOneYearCount = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                                x.BackLightHours > 8640);
            if (aboveOneYearCount.Any())
            {
                backLightHours.AboveOneYearCount = aboveOneYearCount.Count();
            }
            return backLightHours;
        }

        /// <summary>
        /// Filters by manufacturer from the database or, when selectedMonitors is given, from that
        /// list; null or empty hpManufactureNames returns an empty list whatever the search value.
        /// </summary>
        private List<Monitor> GetManufactureSearch(string hpManufactureNames, string searchValue, 
                                                   List<Monitor> selectedMonitors = null)
        {
            List<Monitor> monitors = new List<Monitor>();
            if (!string.IsNullOrEmpty(hpManufactureNames))
            {
                var manufactureNames = hpManufactureNames.Split(',').Where(x => x.Trim().Length > 0).ToList();
                IEnumerable<Monitor> foundMonitors;
                // The search value "IXVEVO" selects valid monitors whose Manufacture exactly
                // matches one of the comma-separated names. Any other value selects monitors that
                // match none of the names, and these are not filtered by IsValid.
                if (searchValue == "IXVEVO")
                {
                    if (selectedMonitors != null)
                    {
                        foundMonitors = (from monitor in selectedMonitors
                                         join manufacture in manufactureNames on monitor.Manufacture equals manufacture
                                         select new { monitor, manufacture }).Where(x => x.monitor.IsValid == (int)IsValidValue.Valid)
                                                                                       .Select(x => x.monitor);
                    }
                    else
                    {
                        foundMonitors = (from monitor in context.Monitors
                                         join manufacture in manufactureNames on monitor.Manufacture equals manufacture
                                         select new { monitor, manufacture }).Where(x => x.monitor.IsValid == (int)IsValidValue.Valid)
                                                                                       .Select(x => x.monitor);
                    }
                    var hpMonitors = foundMonitors.ToList();
                    if (hpMonitors.Any())
                    {
                        monitors = hpMonitors;
                    }
                }
                else
                {
                    if (selectedMonitors == null)
                    {
                        foundMonitors = context.Monitors.Where(x => !manufactureNames.Contains(x.Manufacture));
                    }
                    else
                    {
                        // In this in-memory branch a monitor with a null Manufacture is not in the
                        // name list, so it counts among the other monitors.
                        foundMonitors = selectedMonitors.Where(x => !manufactureNames.Contains(x.Manufacture));
                    }
                    var otherMonitors = foundMonitors.ToList();
                    if (otherMonitors.Any())
                    {
                        monitors = otherMonitors;
                    }
                }
            }
            return monitors;
        }

        /// <summary>
        /// Parses the value as the numeric DisplayStatus, and a non-numeric value makes
        /// Convert.ToInt32 throw; unlike the dashboard counts, IsValid is not checked here.
        /// </summary>
        private List<Monitor> GetDisplayStatusSearch(string searchValue, List<Monitor> selectedMonitors = null)
        {
            var monitors = new List<Monitor>();
            var displayStatus = (DisplayStatus)Convert.ToInt32(searchValue);
            IEnumerable<Monitor> foundMonitors;
            if (selectedMonitors == null)
            {
                foundMonitors = context.Monitors.Where(x => x.DisplayStatus == displayStatus);
            }
            else
            {
                foundMonitors = selectedMonitors.Where(x => x.DisplayStatus == displayStatus);
            }
            var foundMonitorsList = foundMonitors.ToList();
            if (foundMonitorsList.Any())
            {
                monitors = foundMonitorsList;
            }
            return monitors;
        }

        /// <summary>
        /// Only the value "OneMonth" selects anything: valid monitors with more than 0 and at most
        /// 720 backlight hours; any other value returns an empty list, which in GetByCriteria
        /// empties the result.
        /// </summary>
        private List<Monitor> GetBackLightHoursSearch(string searchValue, List<Monitor> selectedMonitors = null)
        {
            var monitors = new List<Monitor>();
            if (searchValue == "OneMonth")
            {
                IEnumerable<Monitor> foundMonitors;
                if (selectedMonitors != null)
                {
                    foundMonitors = selectedMonitors.Where(x => x.IsValid == (int)IsValidValue.Valid && 
                                                                x.BackLightHours > 0 && x.BackLightHours <= 720);
                }
                else
                {
                    foundMonitors = context.Monitors.Where(x => x.IsValid == (int)IsValidValue.Valid &&
                                                                x.BackLightHours > 0 && x.BackLightHours <= 720);
                }
                var foundResultMonitors = foundMonitors.ToList();
                if (foundResultMonitors.Any())
                {
                    monitors = foundResultMonitors;
                }
            }
            return monitors;
        }

        /// <summary>
        /// Matches the lower-cased, trimmed value as a substring of the serial number, host machine
        /// name, host IP, location name or model name; " AB1 " becomes "ab1" and matches the serial
        /// number "XAB12".
        /// </summary>
        private List<Monitor> GetMonitorGenericSearch(string searchValue, List<Monitor> selectedMonitors = null)
        {
            var monitorList = new List<Monitor>();
            string searchValueLower = searchValue.ToLower().Trim();
            IEnumerable<Monitor> foundMonitors;
            // The in-memory branch checks each navigation and field for null before calling
            // ToLower, because loaded monitors may lack a host PC, location or model; the database
            // branch is turned into a query instead.
            if (selectedMonitors != null)
            {
                foundMonitors = selectedMonitors.Where(monitor => {
                    if (monitor.SerialNumber != null && monitor.SerialNumber.ToLower().Contains(searchValueLower))
                    {
                        return true;
                    }
                    else if (monitor.HostPc != null &&
                            ((monitor.HostPc.MachineName != null && monitor.HostPc.MachineName.ToLower().Contains(searchValueLower)) ||
                             (monitor.HostPc.HostIp != null && monitor.HostPc.HostIp.ToLower().Contains(searchValueLower))))
                    {
                        return true;
                    }
                    else if (monitor.Location?.LocationName != null && monitor.Location.LocationName.ToLower().Contains(searchValueLower))
                    {
                        return true;
                    }
                    else if (monitor.Model?.ModelName != null && monitor.Model.ModelName.ToLower().Contains(searchValueLower))
                    {
                        return true;
                    }
                    return false;
                });
            }
            else
            {
                foundMonitors = context.Monitors.Where(monitor => (monitor.SerialNumber != null && monitor.SerialNumber.ToLower().Contains(searchValueLower)) ||
                                                                   (monitor.HostPc != null &&
                                                                   ((monitor.HostPc.MachineName != null && monitor.HostPc.MachineName.ToLower().Contains(searchValueLower)) ||
                                                                   monitor.HostPc.HostIp.ToLower().Contains(searchValueLower))) ||
                                                                   (monitor.Location != null && monitor.Location.LocationName.ToLower().Contains(searchValueLower)) ||
                                                                   (monitor.Model != null && monitor.Model.ModelName.ToLower().Contains(searchValueLower)));
            }
            var resultMonitors = foundMonitors.ToList();
            if (resultMonitors.Any())
            {
                monitorList = resultMonitors;
            }
            return monitorList;
        }

        /// <summary>
        /// Keeps monitors whose id lies in the inclusive range: startValue 5 and endValue 9 keep
        /// ids 5 through 9, and a start above the end keeps none.
        /// </summary>
        private List<Monitor> GetIdWithStartAndEndValue(long startValue, long endValue, List<Monitor> selectedMonitors = null)
        {
            var monitorList = new List<Monitor>();
            IEnumerable<Monitor> foundMonitors;
            if (selectedMonitors != null)
            {
                foundMonitors = selectedMonitors.Where(monitor => monitor.MonitorId >= startValue && monitor.MonitorId <= endValue);
            }
            else
            {
                foundMonitors = context.Monitors.Where(monitor => monitor.MonitorId >= startValue && monitor.MonitorId <= endValue);
            }
            var resultMonitors = foundMonitors.ToList();
            if (resultMonitors.Any())
            {
                monitorList = resultMonitors;
            }
            return monitorList;
        }
        
        /// <summary>
        /// Deletes each dependent collection through its own service, all sharing this context;
        /// each list is copied first, so the loop stays valid if a service's Delete removes the
        /// item from the monitor's collection.
        /// </summary>
        private void DeleteForeignKeyReference(Monitor saveMonitor)
        {
            if (saveMonitor.MonitorProfiles?.Count > 0)
            {
                IMonitorProfileService monitorProfileService = new MonitorProfileService(context);
                List<MonitorProfile> monitorProfiles = new List<MonitorProfile>(saveMonitor.MonitorProfiles);
                foreach (var monitorProfile in monitorProfiles)
                {
                    monitorProfileService.Delete(monitorProfile);
                }
            }
            if(saveMonitor.Schedulers?.Count > 0)
            {
                ISchedulerService schedulerService = new SchedulerService(context);
                List<Scheduler> schedulers = new List<Scheduler>(saveMonitor.Schedulers);
                foreach (var scheduler in schedulers)
                {
                    schedulerService.Delete(scheduler);
                }
            }
            if(saveMonitor.MonitorFeatures?.Count > 0)
            {
                IMonitorFeatureService monitorFeatureService = new MonitorFeatureService(context);
                List<MonitorFeature> monitorFeatures = new List<MonitorFeature>(saveMonitor.MonitorFeatures);
                foreach (var monitorFeature in monitorFeatures)
                {
                    monitorFeatureService.Delete(monitorFeature);
                }
            }
            if (saveMonitor.MonitorTags?.Count > 0)
            {
                IMonitorTagService monitorTagService = new MonitorTagService(context);
                List<MonitorTag> monitorTags = new List<MonitorTag>(saveMonitor.MonitorTags);
                foreach (var monitorTag in monitorTags)
                {
                    monitorTagService.Delete(monitorTag);
                }
            }
        }
    }
}
