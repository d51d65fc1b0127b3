using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using IXVEVO.Displays.CommandEngine.DTO;
using IXVEVO.Displays.DbLayer.Service;
using IXVEVO.Displays.Enum;
using Xunit;

// The connection string is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IXVEVO.Displays.DbLayer.Tests
{
    /// <summary>
    /// The test database on the local MariaDB that scripts/start-mariadb.sh starts. It is dropped
    /// once a run, so the first context runs the migration and the seed.
    /// </summary>
    internal static class TestDatabase
    {
        public static readonly string ConnectionString =
            Environment.GetEnvironmentVariable("DBLAYER_TEST_CONNECTION") ??
            "server=127.0.0.1;port=3306;database=dblayer_tests;uid=dblayer;pwd=dblayer";

        private static bool isFresh;
        private static int counter = 1000;

        public static DbLayerContext NewContext()
        {
            DbLayerContext.DbConnectionString = ConnectionString;
            if (!isFresh)
            {
                using (var context = new DbLayerContext())
                {
                    context.Database.Delete();
                }
                isFresh = true;
            }
            return new DbLayerContext();
        }

        /// <summary>
        /// A number not used before in this run, for unique names and feature enums.
        /// </summary>
        public static int Next()
        {
            return Interlocked.Increment(ref counter);
        }

        public static string Unique(string prefix)
        {
            return prefix + "-" + Next();
        }

        public static MonitorDto Monitor(string serialNumber, string machineName, string modelName = "Model",
                                         string manufacture = "IXVEVO")
        {
            return new MonitorDto
            {
                SerialNumber = serialNumber,
                Manufacture = manufacture,
                IsValid = (int)IsValidValue.Valid,
                HostPc = new HostPcDto { MachineName = machineName, HostIp = "ip-" + machineName },
                Location = new LocationDto { LocationName = "Location " + modelName },
                Model = new ModelDto { ModelName = modelName },
                Firmware = new FirmwareDto { Version = "1.0" }
            };
        }

        /// <summary>
        /// Gives the monitor one feature with the sub-features of the given enums.
        /// </summary>
        public static MonitorDto WithFeature(MonitorDto monitorDto, int featureEnum, params int[] subFeatureEnums)
        {
            monitorDto.MonitorFeatures = new List<MonitorFeatureDto>
            {
                new MonitorFeatureDto { Feature = new FeatureDto { FeatureEnum = featureEnum, FeatureName = "Brightness" } }
            };
            monitorDto.SubFeatures = subFeatureEnums.Select(e => new SubFeatureDto
            {
                SubFeatureEnum = e,
                SubFeatureName = "Level " + e,
                MonitorFeature = new MonitorFeatureDto { Feature = new FeatureDto { FeatureEnum = featureEnum } }
            }).ToList();
            return monitorDto;
        }
    }
}
