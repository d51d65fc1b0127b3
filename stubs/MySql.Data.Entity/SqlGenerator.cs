// Stand-in for MySQL's EF6 provider (namespace MySql.Data.Entity), which no registry serves: the
// project's own code, written from what the data layer calls, over the MySql.Data driver.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    /// <summary>
    /// Writes MySQL text for EF's command trees. Each relational node becomes a SELECT over the
    /// SELECT of its input, and a variable of the tree stands for the columns of the input it is
    /// bound to, one column for each path to a scalar ("Extent1.MonitorId" in a joined row).
    /// Every constant of a tree reaches the server as a parameter; without a parameter collection
    /// the constants are written as literals, as in the migration history row.
    /// </summary>
    internal sealed class SqlGenerator
    {
        /// <summary>
        /// A SELECT statement, or a table, with the name of the column of each path.
        /// </summary>
        private sealed class Relation
        {
            public string Sql;
            public bool IsTable;
            public List<(string Path, string Name)> Columns;
        }

        private readonly MySqlParameterCollection parameters;
        private readonly Dictionary<string, List<(string Path, string Sql)>> scope =
            new Dictionary<string, List<(string Path, string Sql)>>();
        private int aliasCount;

        public SqlGenerator(MySqlParameterCollection parameters)
        {
            this.parameters = parameters;
        }

        public static string Quote(string name)
        {
            return "`" + name.Replace("`", "``") + "`";
        }

        public string Generate(DbCommandTree commandTree)
        {
            switch (commandTree)
            {
                case DbQueryCommandTree query:
                    foreach (var parameter in query.Parameters)
                    {
                        parameters.Add(new MySqlParameter { ParameterName = parameter.Key });
                    }
                    return AsSelect(Translate(query.Query));
                case DbInsertCommandTree insert:
                    return Insert(insert);
                case DbUpdateCommandTree update:
                    return "UPDATE " + Target(update) + " SET " +
                           string.Join(", ", update.SetClauses.Cast<DbSetClause>()
                                                   .Select(c => Scalar(c.Property) + " = " + Scalar(c.Value))) +
                           " WHERE " + Scalar(update.Predicate);
                case DbDeleteCommandTree delete:
                    return "DELETE FROM " + Target(delete) + " WHERE " + Scalar(delete.Predicate);
                default:
                    throw new NotSupportedException(commandTree.GetType().Name);
            }
        }

        private string Insert(DbInsertCommandTree insert)
        {
            var table = Target(insert);
            var setClauses = insert.SetClauses.Cast<DbSetClause>().ToList();
            var sql = "INSERT INTO " + table +
                      " (" + string.Join(", ", setClauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) +
                      ") VALUES (" + string.Join(", ", setClauses.Select(c => Scalar(c.Value))) + ")";
            if (insert.Returning != null)
            {
                // The generated values are read back through the identity of the new row.
                var entitySet = ((DbScanExpression)insert.Target.Expression).Target;
                var identity = entitySet.ElementType.KeyMembers.OfType<EdmProperty>()
                                        .First(p => p.StoreGeneratedPattern == StoreGeneratedPattern.Identity);
                sql += "; " + Select(Value(insert.Returning),
                                     " FROM " + table + " WHERE " + table + "." + Quote(identity.Name) + " = LAST_INSERT_ID()").Sql;
            }
            return sql;
        }

        /// <summary>
        /// The table of a modification tree; its variable stands for the table's own columns.
        /// </summary>
        private string Target(DbModificationCommandTree tree)
        {
            var entitySet = ((DbScanExpression)tree.Target.Expression).Target;
            var table = Quote(entitySet.Table ?? entitySet.Name);
            scope[tree.Target.VariableName] = entitySet.ElementType.Members.OfType<EdmProperty>()
                                                       .Select(p => (p.Name, table + "." + Quote(p.Name))).ToList();
            return table;
        }

        private Relation Translate(DbExpression expression)
        {
            switch (expression)
            {
                case DbScanExpression scan:
                    return new Relation
                    {
                        Sql = Quote(scan.Target.Table ?? scan.Target.Name),
                        IsTable = true,
                        Columns = scan.Target.ElementType.Members.OfType<EdmProperty>().Select(p => (p.Name, p.Name)).ToList()
                    };
                case DbFilterExpression filter:
                {
                    var from = Bind(filter.Input);
                    return Select(scope[filter.Input.VariableName], " FROM " + from + " WHERE " + Scalar(filter.Predicate));
                }
                case DbProjectExpression project:
                {
                    var from = Bind(project.Input);
                    return Select(Value(project.Projection), " FROM " + from);
                }
                case DbJoinExpression join:
                {
                    var left = Bind(join.Left);
                    var right = Bind(join.Right);
                    string kind;
                    switch (join.ExpressionKind)
                    {
                        case DbExpressionKind.InnerJoin:
                            kind = " INNER JOIN ";
                            break;
                        case DbExpressionKind.LeftOuterJoin:
                            kind = " LEFT OUTER JOIN ";
                            break;
                        default:
                            throw new NotSupportedException(join.ExpressionKind.ToString());
                    }
                    return Select(Row(join.Left, join.Right),
                                  " FROM " + left + kind + right + " ON " + Scalar(join.JoinCondition));
                }
                case DbLimitExpression limit when limit.Argument is DbSortExpression sort:
                    return Sort(sort, " LIMIT " + Scalar(limit.Limit));
                case DbLimitExpression limit:
                {
                    var from = Wrap(Translate(limit.Argument), out var shape);
                    return Select(shape, " FROM " + from + " LIMIT " + Scalar(limit.Limit));
                }
                case DbDistinctExpression distinct:
                {
                    var from = Wrap(Translate(distinct.Argument), out var shape);
                    return Select(shape, " FROM " + from, "SELECT DISTINCT ");
                }
                case DbGroupByExpression groupBy:
                    return GroupBy(groupBy);
                case DbUnionAllExpression unionAll:
                {
                    var left = Translate(unionAll.Left);
                    return new Relation
                    {
                        Sql = "(" + AsSelect(left) + ") UNION ALL (" + AsSelect(Translate(unionAll.Right)) + ")",
                        Columns = left.Columns
                    };
                }
                case DbNewInstanceExpression newCollection when newCollection.Arguments.Count > 0:
                {
                    // A collection of rows or values, such as the single row that EF selects from.
                    var rows = newCollection.Arguments.Select(a => Select(Value(a), string.Empty)).ToList();
                    return new Relation
                    {
                        Sql = string.Join(" UNION ALL ", rows.Select(r => r.Sql)),
                        Columns = rows[0].Columns
                    };
                }
                default:
                    // Relational nodes not listed above, such as the DbSkipExpression of Skip(),
                    // end here with NotSupportedException in this stub. MySQL's EF6 provider
                    // writes them as SQL instead; a Skip, for example, becomes a LIMIT with an
                    // offset.
                    throw new NotSupportedException("Relational expression " + expression.ExpressionKind);
            }
        }

        private Relation Sort(DbSortExpression sort, string limit)
        {
            var from = Bind(sort.Input);
            var keys = sort.SortOrder.Select(k => Scalar(k.Expression) + (k.Ascending ? string.Empty : " DESC"));
            return Select(scope[sort.Input.VariableName], " FROM " + from + " ORDER BY " + string.Join(", ", keys) + limit);
        }

        /// <summary>
        /// A group without keys, as EF writes Count().
        /// </summary>
        private Relation GroupBy(DbGroupByExpression groupBy)
        {
            var from = Bind(groupBy.Input.VariableName, groupBy.Input.Expression);
            scope[groupBy.Input.GroupVariableName] = scope[groupBy.Input.VariableName];
            var row = (RowType)((CollectionType)groupBy.ResultType.EdmType).TypeUsage.EdmType;
            var columns = new List<(string Path, string Sql)>();
            foreach (var (aggregate, i) in groupBy.Aggregates.Select((a, i) => (a as DbFunctionAggregate, i)))
            {
                var name = aggregate?.Function.Name;
                // This stub writes only an ungrouped, non-distinct Count. Grouping with keys, or
                // any other aggregate such as Sum, Max, Min or Average, throws here, while MySQL's
                // EF6 provider writes them as GROUP BY and the matching aggregate functions.
                if (groupBy.Keys.Count > 0 || name != "Count" || aggregate.Distinct)
                {
                    throw new NotSupportedException("Grouping with keys, or aggregate " + name);
                }
                columns.Add((row.Properties[i].Name, "COUNT(" + Scalar(aggregate.Arguments[0]) + ")"));
            }
            return Select(columns, " FROM " + from);
        }

        /// <summary>
        /// Binds the variable to the columns of its input and gives back the FROM item.
        /// </summary>
        private string Bind(DbExpressionBinding binding)
        {
            return Bind(binding.VariableName, binding.Expression);
        }

        private string Bind(string variableName, DbExpression input)
        {
            var from = Wrap(Translate(input), out var shape);
            scope[variableName] = shape;
            return from;
        }

        private string Wrap(Relation relation, out List<(string Path, string Sql)> shape)
        {
            var alias = Quote("t" + ++aliasCount);
            shape = relation.Columns.Select(c => (c.Path, alias + "." + Quote(c.Name))).ToList();
            return (relation.IsTable ? relation.Sql : "(" + relation.Sql + ")") + " AS " + alias;
        }

        /// <summary>
        /// The row of a join: each input's columns under the input's variable name.
        /// </summary>
        private List<(string Path, string Sql)> Row(DbExpressionBinding left, DbExpressionBinding right)
        {
            return Prefix(left.VariableName, scope[left.VariableName])
                   .Concat(Prefix(right.VariableName, scope[right.VariableName])).ToList();
        }

        private static IEnumerable<(string Path, string Sql)> Prefix(string name, IEnumerable<(string Path, string Sql)> shape)
        {
            return shape.Select(c => (c.Path.Length == 0 ? name : name + "." + c.Path, c.Sql));
        }

        private static Relation Select(IEnumerable<(string Path, string Sql)> shape, string rest, string select = "SELECT ")
        {
            var names = new HashSet<string>();
            var columns = new List<(string Path, string Name)>();
            var list = new List<string>();
            foreach (var (path, sql) in shape)
            {
                var name = path.Substring(path.LastIndexOf('.') + 1);
                while (name.Length == 0 || !names.Add(name))
                {
                    name = "C" + (names.Count + 1);
                }
                columns.Add((path, name));
                list.Add(sql + " AS " + Quote(name));
            }
            return new Relation { Sql = select + string.Join(", ", list) + rest, Columns = columns };
        }

        private static string AsSelect(Relation relation)
        {
            return relation.IsTable ? "SELECT * FROM " + relation.Sql : relation.Sql;
        }

        /// <summary>
        /// The columns of a value, each under its path; a scalar has the empty path.
        /// </summary>
        private List<(string Path, string Sql)> Value(DbExpression expression)
        {
            switch (expression)
            {
                case DbVariableReferenceExpression variable:
                    return scope[variable.VariableName];
                case DbPropertyExpression property:
                {
                    var name = property.Property.Name;
                    var columns = new List<(string Path, string Sql)>();
                    foreach (var (path, sql) in Value(property.Instance))
                    {
                        if (path == name)
                        {
                            columns.Add((string.Empty, sql));
                        }
                        else if (path.StartsWith(name + ".", StringComparison.Ordinal))
                        {
                            columns.Add((path.Substring(name.Length + 1), sql));
                        }
                    }
                    return columns;
                }
                case DbNewInstanceExpression newInstance when newInstance.ResultType.EdmType is StructuralType type:
                    return newInstance.Arguments.SelectMany((a, i) => Prefix(type.Members[i].Name, Value(a))).ToList();
                default:
                    return new List<(string Path, string Sql)> { (string.Empty, Scalar(expression)) };
            }
        }

        private string Scalar(DbExpression expression)
        {
            switch (expression)
            {
                case DbVariableReferenceExpression _:
                case DbPropertyExpression _:
                {
                    var columns = Value(expression);
                    if (columns.Count != 1 || columns[0].Path.Length != 0)
                    {
                        throw new NotSupportedException("A row where a scalar is expected: " + expression.ExpressionKind);
                    }
                    return columns[0].Sql;
                }
                case DbConstantExpression constant:
                    return Constant(constant.Value);
                case DbNullExpression _:
                    return "NULL";
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbComparisonExpression comparison:
                    return "(" + Scalar(comparison.Left) + ComparisonOperator(comparison.ExpressionKind) +
                           Scalar(comparison.Right) + ")";
                case DbAndExpression and:
                    return "(" + Scalar(and.Left) + " AND " + Scalar(and.Right) + ")";
                case DbOrExpression or:
                    return "(" + Scalar(or.Left) + " OR " + Scalar(or.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Scalar(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Scalar(isNull.Argument) + " IS NULL)";
                case DbIsEmptyExpression isEmpty:
                    return "(NOT EXISTS (" + AsSelect(Translate(isEmpty.Argument)) + "))";
                case DbCaseExpression caseExpression:
                    return "(CASE" +
                           string.Concat(caseExpression.When.Select((w, i) => " WHEN " + Scalar(w) + " THEN " +
                                                                             Scalar(caseExpression.Then[i]))) +
                           " ELSE " + Scalar(caseExpression.Else) + " END)";
                case DbFunctionExpression function:
                    return Function(function);
                // Only casts to Int32 are written in this stub, and a cast to any other type
                // fails. MySQL's EF6 provider also writes casts to other types.
                case DbCastExpression cast when ((PrimitiveType)cast.ResultType.EdmType).PrimitiveTypeKind == PrimitiveTypeKind.Int32:
                    return "CAST(" + Scalar(cast.Argument) + " AS SIGNED)";
                default:
                    throw new NotSupportedException("Expression " + expression.ExpressionKind);
            }
        }

        private static string ComparisonOperator(DbExpressionKind kind)
        {
            switch (kind)
            {
                case DbExpressionKind.Equals:
                    return " = ";
                case DbExpressionKind.NotEquals:
                    return " <> ";
                case DbExpressionKind.GreaterThan:
                    return " > ";
                case DbExpressionKind.GreaterThanOrEquals:
                    return " >= ";
                case DbExpressionKind.LessThan:
                    return " < ";
                default:
                    return " <= ";
            }
        }

        /// <summary>
        /// The canonical functions that the data layer's queries use.
        /// </summary>
        private string Function(DbFunctionExpression function)
        {
            var arguments = function.Arguments.Select(Scalar).ToList();
            switch (function.Function.NamespaceName + "." + function.Function.Name)
            {
                case "Edm.ToLower":
                    return "LOWER(" + arguments[0] + ")";
                case "Edm.IndexOf":
                    return "LOCATE(" + arguments[0] + ", " + arguments[1] + ")";
                // Canonical functions other than ToLower and IndexOf throw in this stub. MySQL's
                // EF6 provider maps many more, such as ToUpper, Trim and Substring.
                default:
                    throw new NotSupportedException("Function " + function.Function.FullName);
            }
        }

        private string Constant(object value)
        {
            if (parameters != null)
            {
                var name = "@p" + parameters.Count;
                parameters.AddWithValue(name, value);
                return name;
            }
            switch (value)
            {
                case string text:
                    return "'" + text.Replace("\\", "\\\\").Replace("'", "''") + "'";
                case byte[] bytes:
                    return "X'" + Convert.ToHexString(bytes) + "'";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
