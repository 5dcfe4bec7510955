/*
 * Switches a DevExpress grid's edit, delete and new command buttons to image rendering with fixed
 * icon ids, then returns the same settings object so it can be chained while the grid is built.
 */
using System.Web;
using System.Web.UI;
using DevExpress.Web;
using DevExpress.Web.Mvc;

namespace Web.Framework.Common.Infrastructure.Extension
{
    public static class GridViewSettingHelper
    {
        /// <summary>
        /// Changes the passed settings in place, so every holder of that reference sees the new
        /// buttons.
        /// </summary>
        public static GridViewSettings CustomButtonIcon(this GridViewSettings settings)
        {
            settings.SettingsCommandButton.EditButton.RenderMode = GridCommandButtonRenderMode.Image;
            settings.SettingsCommandButton.EditButton.Image.IconID = "edit_customization_32x32";
            settings.SettingsCommandButton.DeleteButton.RenderMode = GridCommandButtonRenderMode.Image;
            settings.SettingsCommandButton.DeleteButton.Image.IconID = "dashboards_delete_svg_32x32";
            settings.SettingsCommandButton.EditButton.RenderMode = GridCommandButtonRenderMode.Image;
            settings.SettingsCommandButton.EditButton.Image.IconID = "edit_customization_32x32";
            settings.SettingsCommandButton.NewButton.RenderMode = GridCommandButtonRenderMode.Image;
            settings.SettingsCommandButton.NewButton.Image.IconID = "actions_add_32x32";

            return settings;
        }
    }
}
