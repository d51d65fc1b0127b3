/*
 * Defines the Entity Framework context that each service in this namespace takes in its
 * constructor. It exposes a DbSet for each model class and runs on the MySQL provider. It also
 * brings the database schema up to the latest migration on first use.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using IXVEVO.Displays.DbLayer.Migrations;
using IXVEVO.Displays.DbLayer.ModelClasses;
using MySql.Data.Entity;

namespace IXVEVO.Displays.DbLayer.Service
{
    [DbConfigurationType(typeof (MySqlEFConfiguration))]
    public class DbLayerContext : DbContext
    {
        /// <summary>
        /// Shared by every instance and settable only from outside the class. It must be assigned
        /// before the first context is built, since the constructor hands it to the base class as
        /// the connection string or name.
        /// </summary>
        public static string DbConnectionString { private get; set; }

        public DbLayerContext() : base(DbConnectionString)
        {
            // Registers an initializer that applies pending migrations from the migrations
            // Configuration when the database is first used.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<DbLayerContext, Configuration>());
            // HostPcService reads hostPc.Monitors without an explicit Include, so it depends on
            // this setting.
            Configuration.LazyLoadingEnabled = true;
        }

        public virtual DbSet<FeatureValue> FeatureValues { get; set; }
        public virtual DbSet<DashChartSupportedType> DashChartSupportedTypes { get; set; }
        public virtual DbSet<Feature> Features { get; set; }
        public virtual DbSet<Firmware> Firmwares { get; set; }
        public virtual DbSet<HostPc> HostPcs { get; set; }
        public virtual DbSet<Location> Locations { get; set; }
        public virtual DbSet<Model> Models { get; set; }
        public virtual DbSet<MonitorFeature> MonitorFeatures { get; set; }
        public virtual DbSet<Monitor> Monitors { get; set; }
        public virtual DbSet<MonitorProfile> MonitorProfiles { get; set; }
        public virtual DbSet<Profile> Profiles { get; set; }
        public virtual DbSet<Scheduler> Schedulers { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<UserPreferences> UserPreference { get; set; }
        public virtual DbSet<SubFeature> SubFeatures { get; set; }
        public virtual DbSet<AdGroup> AdGroups { get; set; }
        public virtual DbSet<UserAdGroup> UserAdGroups { get; set; }
        public virtual DbSet<Tag> Tags { get; set; }
        public virtual DbSet<MonitorTag> MonitorTags { get; set; }
        public virtual DbSet<OnBoardMonitor> OnBoardMonitors { get; set; }
        public virtual DbSet<TransferStatus> TransferStatuses { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
        }
    }
}
