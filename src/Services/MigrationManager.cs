using FluentMigrator.Runner;
using Microsoft.Extensions.DependencyInjection;
using Web.Framework.Common.Infrastructure.Configuration;
using Web.Framework.Common.Infrastructure.Services.Interfaces;

namespace Web.Framework.Common.Infrastructure.Services
{
    /// <summary>
    /// Applies the pending migrations to the ModelDb database with the runner of AddFluentMigrator.
    /// </summary>
    public class MigrationManager : IMigrationManager
    {
        public void MigrateUp()
        {
            using (var serviceProvider = new ServiceCollection().AddFluentMigrator())
            using (var scope = serviceProvider.CreateScope())
            {
                scope.ServiceProvider.GetRequiredService<IMigrationRunner>().MigrateUp();
            }
        }
    }
}
