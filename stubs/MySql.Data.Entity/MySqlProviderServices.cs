// Stand-in for MySQL's EF6 provider (namespace MySql.Data.Entity), which no registry serves: the
// project's own code, written from what the data layer calls, over the MySql.Data driver.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    /// <summary>
    /// EF's provider services for MySQL: the provider manifest, the SQL of command trees, and the
    /// creation, check and deletion of the database that a connection string names.
    /// </summary>
    public class MySqlProviderServices : DbProviderServices
    {
        public const string ProviderInvariantName = "MySql.Data.MySqlClient";

        private const string ManifestToken = "MySQL";

        public static readonly MySqlProviderServices Instance = new MySqlProviderServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest,
                                                                         DbCommandTree commandTree)
        {
            var command = new MySqlCommand();
            command.CommandText = new SqlGenerator(command.Parameters).Generate(commandTree);
            return CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return ManifestToken;
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new MySqlProviderManifest();
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout,
                                                 StoreItemCollection storeItemCollection)
        {
            return Convert.ToInt64(RunOnServer(connection, commandTimeout,
                "SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = @name")) > 0;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout,
                                                 StoreItemCollection storeItemCollection)
        {
            RunOnServer(connection, commandTimeout, "CREATE DATABASE " + SqlGenerator.Quote(connection.Database));
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout,
                                                 StoreItemCollection storeItemCollection)
        {
            RunOnServer(connection, commandTimeout, "DROP DATABASE " + SqlGenerator.Quote(connection.Database));
        }

        /// <summary>
        /// Runs one statement over a connection to the server alone, since the database that the
        /// connection names may not exist; @name is the name of that database.
        /// </summary>
        private static object RunOnServer(DbConnection connection, int? commandTimeout, string sql)
        {
            var builder = new MySqlConnectionStringBuilder(connection.ConnectionString) { Database = string.Empty };
            using (var serverConnection = new MySqlConnection(builder.ConnectionString))
            using (var command = new MySqlCommand(sql, serverConnection))
            {
                if (commandTimeout.HasValue)
                {
                    command.CommandTimeout = commandTimeout.Value;
                }
                command.Parameters.AddWithValue("@name", connection.Database);
                serverConnection.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
