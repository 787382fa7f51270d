using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Torritix.SccmPlugin.AMTPlugin.Data;
using Xunit;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tests
{
    /// <summary>
    /// The LINQ to SQL mapping that Storage's queries go through, read from the data context
    /// without opening a connection (no database server can be had here).
    /// </summary>
    public class MappingTests
    {
        // never opened: DataContext only keeps the connection until a query runs
        private const string ConnectionString = "Data Source=127.0.0.1;Initial Catalog=torritix_oob;Integrated Security=True";

        private static MetaModel Model()
        {
            return new Torritix_OOBDataContext(ConnectionString).Mapping;
        }

        private static IEnumerable<Type> TablesStorageQueries()
        {
            // every Table<T> of the data context that Storage.*.cs reads or writes through dc.<name>
            string[] used =
            {
                "Torritix_OOBBIOSAttributes", "Torritix_OOBBIOSConfigPasswords", "Torritix_OOBBIOSConfigs",
                "Torritix_OOBBatteryReports", "Torritix_OOBBootConfigs", "Torritix_OOBBootDevices",
                "Torritix_OOBClients", "Torritix_OOBConnections", "Torritix_OOBHwCdDvdReports",
                "Torritix_OOBHwHddReports", "Torritix_OOBHwMemoryReports", "Torritix_OOBHwNetworkReports",
                "Torritix_OOBHwProcessorReports", "Torritix_OOBIntelManageabilityConfigs",
                "Torritix_OOBIntelManageabilityReports", "Torritix_OOBKvmSettings", "Torritix_OOBPowerCommands",
                "Torritix_OOBProvisioningReports", "Torritix_OOBSystems", "Torritix_OOBTasks",
                "v_TORRITIX_AMT_GS_COMPUTER_SYSTEMs"
            };
            return used.Select(name => typeof(Torritix_OOBDataContext).GetProperty(name).PropertyType.GetGenericArguments()[0]);
        }

        /// <summary>
        /// The plug-in's tables as Storage's InitDatabaseScript creates them: table name to column names.
        /// </summary>
        private static Dictionary<string, HashSet<string>> TablesOfInitScript()
        {
            string script = (string)typeof(Torritix.SccmPlugin.AMTPlugin.Data.Storage.Storage)
                .GetField("InitDatabaseScript", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var tables = new Dictionary<string, HashSet<string>>();
            foreach (Match table in Regex.Matches(script, @"CREATE TABLE (\w+) \((.*?)\n\s*\);", RegexOptions.Singleline))
            {
                var columns = new HashSet<string>();
                foreach (string line in table.Groups[2].Value.Split('\n'))
                {
                    Match column = Regex.Match(line, @"^\s*(\w+)\s+(int|tinyint|smallint|varchar|datetime|bit|bigint)\b", RegexOptions.IgnoreCase);
                    if (column.Success)
                        columns.Add(column.Groups[1].Value);
                }
                tables.Add(table.Groups[1].Value, columns);
            }
            return tables;
        }

        [Fact]
        public void EveryTableThatStorageQueriesIsMappedWithTheColumnsTheInitScriptCreates()
        {
            MetaModel model = Model();
            Dictionary<string, HashSet<string>> created = TablesOfInitScript();
            Assert.Equal(20, created.Count);

            foreach (Type entity in TablesStorageQueries())
            {
                MetaTable table = model.GetTable(entity);
                Assert.NotNull(table);
                string name = table.TableName.Replace("dbo.", "");
                if (!created.ContainsKey(name))
                    continue;   // the Sccm view, created by its own SQL

                var mapped = new HashSet<string>(table.RowType.PersistentDataMembers
                    .Where(m => !m.IsAssociation).Select(m => m.MappedName));
                Assert.True(created[name].SetEquals(mapped),
                    name + ": created " + string.Join(",", created[name]) + " / mapped " + string.Join(",", mapped));
                Assert.Equal(new[] { "pk_id" }, table.RowType.IdentityMembers.Select(m => m.MappedName));
                Assert.True(table.RowType.DBGeneratedIdentityMember != null, name + " pk_id is an IDENTITY column");
            }
        }

        [Fact]
        public void EveryAssociationJoinsBothSidesOnTheForeignKeyOfTheInitScript()
        {
            MetaModel model = Model();
            foreach (Type entity in TablesStorageQueries())
            {
                foreach (MetaAssociation association in model.GetMetaType(entity).Associations)
                {
                    string where = entity.Name + "." + association.ThisMember.Name;
                    Assert.NotNull(association.OtherMember);
                    Assert.Equal(association.ThisMember.Name, association.OtherMember.Association.OtherMember.Name);
                    Assert.Equal(association.IsForeignKey, !association.OtherMember.Association.IsForeignKey);

                    MetaDataMember foreignKey = association.IsForeignKey ? association.ThisKey.Single() : association.OtherKey.Single();
                    MetaDataMember primaryKey = association.IsForeignKey ? association.OtherKey.Single() : association.ThisKey.Single();
                    Assert.True(foreignKey.MappedName.StartsWith("fk_"), where + " joins on " + foreignKey.MappedName);
                    Assert.Equal("pk_id", primaryKey.MappedName);
                    Assert.Equal(foreignKey.Type, primaryKey.Type);
                }
            }
        }
    }
}
