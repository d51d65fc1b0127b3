/*
 * Checks that the first DbLayerContext on a new database creates the schema and seed data, and
 * that a later initializer run leaves both alone. The static DbLayerContext.DbConnectionString
 * decides which database each new context uses, so the test points it at its own "_seed" database.
 * Schema facts are counted through information_schema on a plain MySqlConnection.
 */
using System;
using System.Linq;
using IXVEVO.Displays.Crypto;
using IXVEVO.Displays.DbLayer.Service;
using MySql.Data.MySqlClient;
using Xunit;

namespace IXVEVO.Displays.DbLayer.Tests
{
    public class SchemaTests
    {
        private static long Count(MySqlConnection connection, string sql, string database)
        {
            using (var command = new MySqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("@db", database);
                return (long)command.ExecuteScalar();
            }
        }

        [Fact]
        public void FirstContextCreatesSchemaAndSeedAndSecondStartChangesNothing()
        {
            var builder = new MySqlConnectionStringBuilder(TestDatabase.ConnectionString);
            // A separate database is used so that deleting and recreating it does not touch the
            // one the other tests share.
            builder.Database += "_seed";
            DbLayerContext.DbConnectionString = builder.ConnectionString;
            using (var context = new DbLayerContext())
            {
                // After Delete the database is gone, and the first query below makes the context
                // create and seed it again.
                context.Database.Delete();
                Assert.False(context.Database.Exists());

                var admin = context.Users.Single();
                Assert.Equal("admin", admin.UserName);
                Assert.True(admin.IsWebUser && admin.IsDefaultUser && admin.RequiredPasswordChange);
                // The seeded password is stored in a different form from the seed value, one from
                // which CipherHandler can read a salt.
                Assert.NotEqual("12345", admin.Password);
                Assert.NotNull(new CipherHandler().GetSaltFromPassword(admin.Password));

                var charts = context.DashChartSupportedTypes.ToList();
                Assert.Equal(14, charts.Count);
                // Each chart has exactly one default type among the seeded rows.
                Assert.All(charts.GroupBy(c => c.DashChart), pair => Assert.Single(pair, c => c.IsDefault));
            }

            using (var connection = new MySqlConnection(builder.ConnectionString))
            {
                connection.Open();
                const string tables = "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = @db";
                // STATISTICS holds one row per indexed column, so counting distinct table and
                // index pairs counts each unique index once.
                const string uniqueIndexes = "SELECT COUNT(DISTINCT TABLE_NAME, INDEX_NAME) FROM information_schema.STATISTICS " +
                                             "WHERE TABLE_SCHEMA = @db AND NON_UNIQUE = 0 AND INDEX_NAME <> 'PRIMARY'";
                const string foreignKeys = "SELECT COUNT(*) FROM information_schema.REFERENTIAL_CONSTRAINTS WHERE CONSTRAINT_SCHEMA = @db";
                // The history table lies in the connection's own database; the always-true @db
                // condition only lets this query go through Count, which always binds @db.
                const string history = "SELECT COUNT(*) FROM __MigrationHistory WHERE @db IS NOT NULL";
                // 21 entity tables and the migration history.
                Assert.Equal(22, Count(connection, tables, builder.Database));
                // AdGroup, Feature, HostPc, Location, Model, Profile and Tag carry unique indexes.
                Assert.Equal(7, Count(connection, uniqueIndexes, builder.Database));
                Assert.Equal(17, Count(connection, foreignKeys, builder.Database));
                Assert.Equal(1, Count(connection, history, builder.Database));

                // Another connection string to the same database starts the initializer again, as a
                // second process would.
                builder.ConnectionTimeout += 1;
                DbLayerContext.DbConnectionString = builder.ConnectionString;
                using (var context = new DbLayerContext())
                {
                    Assert.Equal(1, context.Users.Count());
                    Assert.Equal(14, context.DashChartSupportedTypes.Count());
                }
                Assert.Equal(22, Count(connection, tables, builder.Database));
                Assert.Equal(1, Count(connection, history, builder.Database));

                // A seed that fails is reported to the caller.
                new MySqlCommand("DROP TABLE DashChartSupportedType", connection).ExecuteNonQuery();
                builder.ConnectionTimeout += 1;
                DbLayerContext.DbConnectionString = builder.ConnectionString;
                using (var context = new DbLayerContext())
                {
                    // The dropped table makes the seed fail, and the first query on the context
                    // throws instead of hiding the error.
                    Assert.ThrowsAny<Exception>(() => context.Users.Count());
                }
            }
        }
    }
}
