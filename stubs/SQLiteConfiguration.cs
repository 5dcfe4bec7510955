// Stand-in for SQL Server: named in App.config, it registers EF's SQLite provider for the "ModelDb"
// SQLite file, which CreateTables makes anew with the application's migrations.
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Reflection;
using FluentMigrator.Runner;
using Microsoft.Extensions.DependencyInjection;

namespace Stubs
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(new FactoryResolver());
        }

        public static void CreateTables(Assembly migrations)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ModelDb"].ConnectionString;
            // Unlike SQL Server, this deletes the database file first, so each run starts with
            // empty tables.
            File.Delete(new SQLiteConnectionStringBuilder(connectionString).DataSource);
            using (var provider = new ServiceCollection().AddFluentMigratorCore()
                .ConfigureRunner(rb => rb.AddSQLite().WithGlobalConnectionString(connectionString).ScanIn(migrations).For.Migrations())
                .BuildServiceProvider())
            {
                provider.GetRequiredService<IMigrationRunner>().MigrateUp();
            }
        }

        /// <summary>The netstandard SQLiteConnection does not name its factory; other connections do.</summary>
        private class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection) =>
                connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
        }
    }
}
