// Stand-in for MySQL's EF6 provider (namespace MySql.Data.Entity), which no registry serves: the
// project's own code, written from what the data layer calls, over the MySql.Data driver.
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Linq;

namespace MySql.Data.Entity
{
    /// <summary>
    /// MySQL DDL for what an automatic migration of the data layer's model produces on an empty
    /// database: tables with their primary keys, foreign keys, indexes and the history row. EF's
    /// default schema "dbo" has no place in MySQL names and is dropped.
    /// </summary>
    public class MySqlMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations,
                                                                 string providerManifestToken)
        {
            ProviderManifest = MySqlProviderServices.Instance.GetProviderManifest(providerManifestToken);
            return migrationOperations.Select(operation => new MigrationStatement { Sql = Generate(operation) }).ToList();
        }

        private string Generate(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation createTable:
                    return "CREATE TABLE " + Name(createTable.Name) + " (" +
                           string.Join(", ", createTable.Columns.Select(Column)) +
                           ", PRIMARY KEY (" + Columns(createTable.PrimaryKey.Columns) + "))";
                case AddForeignKeyOperation foreignKey:
                    var constraint = foreignKey.HasDefaultName
                        ? "FK_" + Table(foreignKey.DependentTable) + "_" + Table(foreignKey.PrincipalTable) + "_" +
                          string.Join("_", foreignKey.DependentColumns)
                        : foreignKey.Name;
                    return "ALTER TABLE " + Name(foreignKey.DependentTable) +
                           " ADD CONSTRAINT " + SqlGenerator.Quote(constraint) +
                           " FOREIGN KEY (" + Columns(foreignKey.DependentColumns) + ")" +
                           " REFERENCES " + Name(foreignKey.PrincipalTable) + " (" + Columns(foreignKey.PrincipalColumns) + ")" +
                           (foreignKey.CascadeDelete ? " ON DELETE CASCADE" : string.Empty);
                case CreateIndexOperation createIndex:
                    return "CREATE " + (createIndex.IsUnique ? "UNIQUE " : string.Empty) + "INDEX " +
                           SqlGenerator.Quote(createIndex.Name) + " ON " + Name(createIndex.Table) +
                           " (" + Columns(createIndex.Columns) + ")";
                case HistoryOperation history:
                    // The history row is the one place where values stand as literals.
                    return string.Join("; ", history.CommandTrees.Select(tree => new SqlGenerator(null).Generate(tree)));
                default:
                    throw new NotSupportedException("Migration operation " + operation.GetType().Name);
            }
        }

        private string Column(ColumnModel column)
        {
            var storeType = column.StoreType ?? ProviderManifest.GetStoreType(column.TypeUsage).EdmType.Name;
            if (storeType == "varchar")
            {
                storeType += "(" + column.MaxLength + ")";
            }
            return SqlGenerator.Quote(column.Name) + " " + storeType +
                   (column.IsNullable == false ? " NOT NULL" : " NULL") +
                   (column.IsIdentity ? " AUTO_INCREMENT" : string.Empty);
        }

        private static string Table(string name)
        {
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        private static string Name(string name)
        {
            return SqlGenerator.Quote(Table(name));
        }

        private static string Columns(IEnumerable<string> columns)
        {
            return string.Join(", ", columns.Select(SqlGenerator.Quote));
        }
    }
}
