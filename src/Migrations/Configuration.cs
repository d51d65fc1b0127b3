/*
 * Sets up Entity Framework code-first migrations for DbLayerContext on MySQL and seeds starting
 * rows after each migration run. The constructor turns on automatic migrations but forbids data
 * loss. It fixes the context key and registers the MySQL SQL generator for its provider name. Seed
 * fills each table only while that table is still empty, so running migrations again against a
 * populated database leaves existing users and chart settings as they are.
 */
namespace IXVEVO.Displays.DbLayer.Migrations
{
    using Crypto;
    using Enum;
    using ModelClasses;
    using MySql.Data.Entity;
    using Service;
    using System;
    using System.Data.Entity.Migrations;
    using System.Linq;

    internal sealed class Configuration : DbMigrationsConfiguration<DbLayerContext>
    {
        public Configuration()
        {
            // Automatic migrations apply model changes without explicit migration classes. Because
            // data loss is disallowed, a model change that would drop a column or table makes the
            // migration fail rather than run.
            AutomaticMigrationsEnabled = true;
            AutomaticMigrationDataLossAllowed = false;
            // The context key is how the migration history table tells this configuration's rows
            // apart. Changing it makes Entity Framework see no applied history for this context.
            ContextKey = "DbLayer.Service.DblayerContext";
            // Registering the generator under the "MySql.Data.MySqlClient" provider name makes
            // migration operations come out as MySQL DDL.
            SetSqlGenerator("MySql.Data.MySqlClient", new MySqlMigrationSqlGenerator());
        }

        protected override void Seed(DbLayerContext context)
        {
            try
            {
                // AddOrUpdate keyed on UserName would by itself stop a second "admin" row. This
                // count check goes further and skips the seed whenever any user exists at all,
                // including when no user has that name.
                if (context.Users.Count() == 0)
                {
                    // The password is stored through CipherHandler.EncodePasswordWithSalt rather
                    // than as given. The flags mark this row as the default web user and as
                    // requiring a password change.
                    context.Users.AddOrUpdate(x => x.UserName,
                    new User
                    {
                        UserName = "admin",
                        Password = new CipherHandler().EncodePasswordWithSalt("12345"),
                        IsWebUser = true,
                        IsDefaultUser = true,
                        RequiredPasswordChange = true
                    });
                }
                // The chart types are seeded only while their table still has no rows.
                if (context.DashChartSupportedTypes.Count() == 0)
                {
                    // Seven dashboard charts each get one bar row and one doughnut row, 14 rows in
                    // all.
                    context.DashChartSupportedTypes.AddOrUpdate(new DashChartSupportedType[]{ 
                    new DashChartSupportedType
                    {
                        // In every pair exactly one row has IsDefault true. For example,
                        // DisplayPortModes defaults to doughnut and OSVersions defaults to bar.
                        DashChart = DashChart.DisplayPortModes,
                        ChartType = ChartType.BarChart,
                        IsDefault = false
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.DisplayPortModes,
                        ChartType = ChartType.DoughnutChart,
                        IsDefault = true
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.MonitorMode,
                        ChartType = ChartType.BarChart,
                        IsDefault = false
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.MonitorMode,
                        ChartType = ChartType.DoughnutChart,
                        IsDefault = true
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.OSVersions,
                        ChartType = ChartType.BarChart,
                        IsDefault = true
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.OSVersions,
                        ChartType = ChartType.DoughnutChart,
                        IsDefault = false
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.OverallDeploymentStatus,
                        ChartType = ChartType.BarChart,
                        IsDefault = true
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.OverallDeploymentStatus,
                        ChartType = ChartType.DoughnutChart,
                        IsDefault = false
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.Top10Models,
                        ChartType = ChartType.BarChart,
                        IsDefault = true
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.Top10Models,
                        ChartType = ChartType.DoughnutChart,
                        IsDefault = false
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.TypeOfFirmware,
                        ChartType = ChartType.BarChart,
                        IsDefault = false
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.TypeOfFirmware,
                        ChartType = ChartType.DoughnutChart,
                        IsDefault = true
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.AllDeployment,
                        ChartType = ChartType.BarChart,
                        IsDefault = false
                    },
                    new DashChartSupportedType
                    {
                        DashChart = DashChart.AllDeployment,
                        ChartType = ChartType.DoughnutChart,
                        IsDefault = true
                    }
                    });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
