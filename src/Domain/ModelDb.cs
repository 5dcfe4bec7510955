/*
 * The Entity Framework context over users, roles, menus and modules. Table names stay as the
 * entity classes are named. The user–role link is mapped to a UserRoles join table with UserId and
 * RoleId, matching the tables that the CreateTables migration builds.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Domain.Schema;
using Web.Framework.Common.Infrastructure.Extension;

namespace Web.Framework.Common.Domain.Builders
{
    /// <summary>
    /// The application's database on the "ModelDb" connection string; its tables come from the
    /// migrations, so no initializer creates them.
    /// </summary>
    public class ModelDb : DbContext
    {
        static ModelDb()
        {
            Database.SetInitializer<ModelDb>(null);
        }

        public ModelDb() : base("name=ModelDb")
        {
        }

        public DbSet<Users> Users { get; set; }
        public DbSet<Roles> Roles { get; set; }
        public DbSet<Menus> Menus { get; set; }
        public DbSet<Module> Module { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // This keeps the Module entity on the table named Module, which the migration creates,
            // rather than on a pluralized name.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // The mapping uses WithMany() with no argument, so Roles has no navigation back to its
            // users.
            modelBuilder.Entity<Users>().Has(e => e.HasMany(x => x.UserRoles).WithMany()
                .Map(m => m.ToTable("UserRoles").MapLeftKey("UserId").MapRightKey("RoleId")));
        }
    }
}
