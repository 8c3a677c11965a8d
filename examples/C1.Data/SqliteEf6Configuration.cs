// Entity Framework 6 on SQLite for the C1.Data example and tests (Mono or .NET Framework).
//
// NuGet serves the EF6 provider System.Data.SQLite.EF6 1.0.115.5, and the ADO.NET provider System.Data.SQLite
// 2.0.4 (the 1.0.115 ADO.NET package needs a package of native libraries that is not served). The 2.0.4 provider
// loads SQLite natively as e_sqlite3 (libe_sqlite3.so, from SQLitePCLRaw.lib.e_sqlite3), so it runs on Linux,
// but it no longer has the connection-string parser that the EF6 provider's manifest constructor calls. This
// configuration therefore registers a provider services class that builds the EF6 provider's manifest from the
// manifest XML and default options itself, and hands the SQL generation on to the EF6 provider's services.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace C1DataExample
{
    /// <summary>Registers SQLite as an Entity Framework 6 provider.</summary>
    public class SqliteEf6Configuration : DbConfiguration
    {
        public SqliteEf6Configuration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", new SqliteEf6ProviderServices());
        }
    }

    /// <summary>The EF6 provider's services with a manifest built without the removed connection-string parser.</summary>
    internal sealed class SqliteEf6ProviderServices : DbProviderServices
    {
        private static readonly DbProviderServices Inner = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
        private static readonly MethodInfo InnerCreateCommandDefinition = Inner.GetType().GetMethod("CreateDbCommandDefinition",
            BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(DbProviderManifest), typeof(DbCommandTree) }, null);
        private static DbProviderManifest _manifest;

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            try
            {
                return (DbCommandDefinition)InnerCreateCommandDefinition.Invoke(Inner, new object[] { providerManifest, commandTree });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "ISO8601";
        }

        /// <summary>The EF6 provider's manifest: its store types and functions (from its manifest XML) with the default
        /// date and GUID formats, which is what its constructor sets up for a token without options.</summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            if (_manifest == null)
            {
                var type = typeof(SQLiteProviderFactory).Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest", true);
                var manifest = FormatterServices.GetUninitializedObject(type);
                var xml = type.GetMethod("GetProviderManifest", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);
                typeof(DbXmlEnabledProviderManifest)
                    .GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(XmlReader) }, null)
                    .Invoke(manifest, new[] { xml });
                type.GetMethod("SetFromOptions", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Invoke(manifest, new object[] { new SortedList<string, string>() });
                _manifest = (DbProviderManifest)manifest;
            }
            return _manifest;
        }
    }
}
