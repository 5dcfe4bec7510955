/*
 * Declares a SQL Server computed column from a formula: "[Qty]*[Price]" becomes "as [Qty]*[Price]
 * PERSISTED", or the same without PERSISTED when persisted is false.
 */
using FluentMigrator.Builders.Create.Table;

namespace Web.Framework.Common.Infrastructure.Extension
{
    public static class FluentMigratorHelper
    {
        public static ICreateTableColumnOptionOrWithColumnSyntax AsComputedColumn(this ICreateTableColumnAsTypeSyntax fluent, string formula, bool persisted = true)
        {
            if (persisted) return fluent.AsCustom("as " + formula + " PERSISTED");
            return fluent.AsCustom("as " + formula);
        }
    }
}
