/*
 * Gives DevExpress text box, combo box and spin editor settings the same required-field
 * validation. Each overload marks the field required, uses dynamic error display and shows model
 * state errors. It then returns the settings typed as the base EditorSettings, so further chained
 * calls see only base members.
 */
using System.Web;
using System.Web.UI;
using DevExpress.Web;
using DevExpress.Web.Mvc;

namespace Web.Framework.Common.Infrastructure.Extension
{
    public static class EditorSettingHelper
    {
        public static EditorSettings AddValidation(this TextBoxSettings settings)
        {
            settings.Properties.ValidationSettings.RequiredField.IsRequired = true;
            settings.Properties.ValidationSettings.Display = Display.Dynamic;
            settings.ShowModelErrors = true;
            return settings;
        }

        public static EditorSettings AddValidation(this ComboBoxSettings settings)
        {
            settings.Properties.ValidationSettings.RequiredField.IsRequired = true;
            settings.Properties.ValidationSettings.Display = Display.Dynamic;
            settings.ShowModelErrors = true;
            return settings;
        }

        public static EditorSettings AddValidation(this SpinEditSettings settings)
        {
            settings.Properties.ValidationSettings.RequiredField.IsRequired = true;
            settings.Properties.ValidationSettings.Display = Display.Dynamic;
            settings.ShowModelErrors = true;
            return settings;
        }
    }
}
