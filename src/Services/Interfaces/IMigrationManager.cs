/*
 * The contract for bringing the database up to its latest migration.
 */
namespace Web.Framework.Common.Infrastructure.Services.Interfaces
{
    public interface IMigrationManager
    {
        void MigrateUp();
    }
}
