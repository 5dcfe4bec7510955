// Stand-in for DevExpress.Web and DevExpress.Web.Mvc (commercial, not served): the editor and grid
// settings that the helpers set, holding the values; nothing is rendered.
namespace DevExpress.Web
{
    /// <summary>
    /// DevExpress also has Display.None, and its GridCommandButtonRenderMode has more modes, such
    /// as Button and Link; this stub holds only these values.
    /// </summary>
    public enum Display
    {
        Static,
        Dynamic
    }

    public enum GridCommandButtonRenderMode
    {
        Default,
        Image
    }

    public class RequiredFieldValidationPattern
    {
        public bool IsRequired { get; set; }
    }

    public class ValidationSettings
    {
        public RequiredFieldValidationPattern RequiredField { get; } = new RequiredFieldValidationPattern();
        public Display Display { get; set; }
    }

    public class EditProperties
    {
        public ValidationSettings ValidationSettings { get; } = new ValidationSettings();
    }

    public class ImageProperties
    {
        public string IconID { get; set; }
    }

    public class GridViewCommandButtonSettings
    {
        public GridCommandButtonRenderMode RenderMode { get; set; }
        public ImageProperties Image { get; } = new ImageProperties();
    }

    public class GridViewCommandButtonsSettings
    {
        public GridViewCommandButtonSettings EditButton { get; } = new GridViewCommandButtonSettings();
        public GridViewCommandButtonSettings DeleteButton { get; } = new GridViewCommandButtonSettings();
        public GridViewCommandButtonSettings NewButton { get; } = new GridViewCommandButtonSettings();
    }
}

namespace DevExpress.Web.Mvc
{
    public class EditorSettings
    {
        public bool ShowModelErrors { get; set; }
        public EditProperties Properties { get; } = new EditProperties();
    }

    public class TextBoxSettings : EditorSettings
    {
    }

    public class ComboBoxSettings : EditorSettings
    {
    }

    public class SpinEditSettings : EditorSettings
    {
    }

    public class GridViewSettings
    {
        public GridViewCommandButtonsSettings SettingsCommandButton { get; } = new GridViewCommandButtonsSettings();
    }
}
