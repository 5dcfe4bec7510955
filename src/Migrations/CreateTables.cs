/*
 * FluentMigrator migration 1, which builds the schema that ModelDb maps. Every entity table gets
 * the BaseEntity columns from the Table helper, with a string key of up to 128 characters, and
 * then its own columns. UserRoles has a composite key of UserId and RoleId, each a foreign key. Up
 * therefore creates it last, and Down drops it first.
 */
using FluentMigrator;
using FluentMigrator.Builders.Create.Table;

namespace Web.Framework.Common.Infrastructure.Migrations
{
    /// <summary>
    /// Creates the tables that ModelDb maps.
    /// </summary>
    [Migration(1)]
    public class CreateTables : Migration
    {
        public override void Up()
        {
            // The hash column is sized int.MaxValue and nullable, unlike UserName, which is
            // required and capped at 256.
            Table("Users").WithColumn("UserName").AsString(256).WithColumn("PasswordHash").AsString(int.MaxValue).Nullable();
            Table("Roles").WithColumn("Name").AsString(256);
            Table("Menus").WithColumn("Name").AsString(256).WithColumn("Controller").AsString(256).Nullable().WithColumn("Action").AsString(256).Nullable();
            Table("Module").WithColumn("Name").AsString(256);
            Create.Table("UserRoles")
                .WithColumn("UserId").AsString(128).PrimaryKey().ForeignKey("Users", "Id")
                .WithColumn("RoleId").AsString(128).PrimaryKey().ForeignKey("Roles", "Id");
        }

        public override void Down()
        {
            foreach (var table in new[] { "UserRoles", "Module", "Menus", "Roles", "Users" }) Delete.Table(table);
        }

        private ICreateTableWithColumnSyntax Table(string name)
        {
            return Create.Table(name)
                .WithColumn("Id").AsString(128).PrimaryKey()
                .WithColumn("Deleted").AsBoolean().Nullable()
                .WithColumn("CreatedOnUtc").AsDateTime()
                .WithColumn("UpdateOnUtc").AsDateTime()
                .WithColumn("CreatedBy").AsString(128).Nullable()
                .WithColumn("UpdatedBy").AsString(128).Nullable();
        }
    }
}
