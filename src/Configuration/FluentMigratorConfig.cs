/*
 * Builds a separate service provider that runs FluentMigrator migrations against SQL Server,
 * scanning each loaded assembly that holds a concrete IMigration type; the returned provider is
 * not the collection passed in.
 */
using FluentMigrator;
using FluentMigrator.Runner;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace Web.Framework.Common.Infrastructure.Configuration
{
    public static class FluentMigratorConfig
    {
        public static ServiceProvider AddFluentMigrator(this IServiceCollection services)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => x.GetTypes().Any(m => typeof(IMigration).IsAssignableFrom(m) && !m.IsAbstract)).ToArray();
            return services
             .AddFluentMigratorCore()
             .ConfigureRunner(rb => rb
                 .AddSqlServer()
                 .WithGlobalConnectionString(ConfigurationManager.ConnectionStrings["ModelDb"].ConnectionString)
                 .ScanIn(assemblies).For.Migrations()
                 )
             .AddLogging(lb => lb.AddFluentMigratorConsole())
             .BuildServiceProvider(validateScopes: false);
        }
    }
}
