using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using Torritix.AMTPlugin.Data;
using Torritix.AMTPlugin.Data.Storage;
using Xunit;

namespace Torritix.AMTPlugin.Data.Tests
{
    /// <summary>
    /// The LINQ to SQL mapping of the plug-in's data context, checked without a database: every
    /// table Storage reads and writes through the context, its columns against the tables that
    /// Storage's own creation script makes, and every association translated into SQL.
    /// </summary>
    public class MappingTests
    {
        /// <summary>
        /// The context with a provider mode fixed, so queries translate to SQL without asking a
        /// server for its version. Nothing opens the connection.
        /// </summary>
        [Provider(typeof(Sql2008Provider))]
        private class OfflineContext : TorritixAMTPlugin
        {
            public OfflineContext() : base("Data Source=127.0.0.1;Initial Catalog=torritix_oob;Integrated Security=True")
            {
            }
        }

        private static readonly MetaModel Model = new AttributeMappingSource().GetModel(typeof(TorritixAMTPlugin));

        /// <summary>The entity type of each Table&lt;T&gt; property of the context (what Storage's queries name).</summary>
        private static IEnumerable<Type> ContextTables()
        {
            return typeof(TorritixAMTPlugin).GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(Table<>))
                .Select(p => p.PropertyType.GetGenericArguments()[0]);
        }

        /// <summary>Table name to its column names, read from Storage's database creation script.</summary>
        private static Dictionary<string, HashSet<string>> ScriptTables()
        {
            string script = (string)typeof(Storage.Storage).GetField("InitDatabaseScript", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
            var tables = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (Match table in Regex.Matches(script, @"CREATE TABLE (\w+) \((.*?)\n\s*\);", RegexOptions.Singleline))
            {
                var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (Match column in Regex.Matches(table.Groups[2].Value, @"^\s*(\w+)\s+\w+", RegexOptions.Multiline))
                {
                    if (column.Groups[1].Value != "CHECK")
                    {
                        columns.Add(column.Groups[1].Value);
                    }
                }
                tables.Add(table.Groups[1].Value, columns);
            }
            return tables;
        }

        [Fact]
        public void Every_table_of_the_context_is_mapped_to_the_table_and_columns_the_script_creates()
        {
            var script = ScriptTables();
            Assert.Equal(20, script.Count);
            var created = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (Type entity in ContextTables())
            {
                MetaTable table = Model.GetTable(entity);
                Assert.False(string.IsNullOrEmpty(table.TableName), entity.Name + " has no table name");
                HashSet<string> columns;
                if (!script.TryGetValue(table.TableName, out columns))
                {
                    // made outside the creation script: the SCCM view and the three lookup
                    // tables that Storage creates by name
                    Assert.Contains(table.TableName, new[] { "dbo.v_TORRITIX_AMT_GS_COMPUTER_SYSTEM", "Torritix_OOBCountryCode", "Torritix_OOBCertificateLocation", "Torritix_OOBTaskList" });
                    continue;
                }
                created.Add(table.TableName);
                foreach (MetaDataMember member in table.RowType.PersistentDataMembers.Where(m => !m.IsAssociation))
                {
                    Assert.True(columns.Contains(member.MappedName), table.TableName + " has no column " + member.MappedName);
                }
                Assert.Equal("pk_id", table.RowType.IdentityMembers.Single().MappedName, StringComparer.OrdinalIgnoreCase);
            }

            // every table the script creates is reachable through the context
            Assert.Equal(script.Keys.OrderBy(k => k), created.OrderBy(k => k), StringComparer.OrdinalIgnoreCase);
        }

        [Fact]
        public void Every_association_translates_to_a_join_of_its_two_tables()
        {
            int count = 0;
            using (var dc = new OfflineContext())
            {
                foreach (Type entity in ContextTables())
                {
                    foreach (MetaAssociation association in Model.GetTable(entity).RowType.Associations)
                    {
                        // rows.SelectMany(r => r.Children) for a set, rows.Select(r => r.Parent) for a reference
                        ParameterExpression row = Expression.Parameter(entity, "r");
                        Expression member = Expression.MakeMemberAccess(row, association.ThisMember.Member);
                        IQueryable rows = dc.GetTable(entity);
                        Type other = association.OtherType.Type;
                        MethodCallExpression call;
                        if (association.IsMany)
                        {
                            LambdaExpression children = Expression.Lambda(typeof(Func<,>).MakeGenericType(entity, typeof(IEnumerable<>).MakeGenericType(other)), member, row);
                            call = Expression.Call(typeof(Queryable), "SelectMany", new[] { entity, other }, rows.Expression, Expression.Quote(children));
                        }
                        else
                        {
                            LambdaExpression parent = Expression.Lambda(member, row);
                            call = Expression.Call(typeof(Queryable), "Select", new[] { entity, other }, rows.Expression, Expression.Quote(parent));
                        }

                        string sql = dc.GetCommand(rows.Provider.CreateQuery(call)).CommandText;

                        Assert.Contains("[" + Model.GetTable(entity).TableName + "]", sql);
                        Assert.Contains("[" + Model.GetTable(other).TableName + "]", sql);
                        foreach (MetaDataMember key in association.ThisKey.Concat(association.OtherKey))
                        {
                            Assert.Contains("[" + key.MappedName + "]", sql);
                        }
                        count++;
                    }
                }
            }
            Assert.True(count >= 30, "only " + count + " associations");
        }
    }
}
