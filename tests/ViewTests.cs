/*
 * Tests view helpers. IsNavLinkActive and IsTreeOpen read the controller and action that the test
 * sets on the current request's route data. The DevExpress extensions mark editors as required and
 * give grid command buttons image icons.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DevExpress.Web;
using DevExpress.Web.Mvc;
using Web.Framework.Common.Infrastructure.Extension;
using Xunit;

namespace Tests
{
    public class ViewTests
    {
        [Fact]
        public void SidebarClassesFollowTheCurrentControllerAndAction()
        {
            App.Request(null);
            RouteData route = HttpContext.Current.Request.RequestContext.RouteData;
            // Route values are set by hand so the helpers have a current controller and action to
            // compare against.
            route.Values["Controller"] = "Home";
            route.Values["Action"] = "Index";
            HttpContext http = HttpContext.Current;
            // The comparison ignores case and a "Controller" suffix; a different action, a
            // different controller or a null controller gives plain "nav-link".
            Assert.Equal("nav-link active", http.IsNavLinkActive("HomeController", "Index"));
            Assert.Equal("nav-link active", http.IsNavLinkActive("home", "index"));
            Assert.Equal("nav-link", http.IsNavLinkActive("Home", "About"));
            Assert.Equal("nav-link", http.IsNavLinkActive("Account", "Index"));
            Assert.Equal("nav-link", http.IsNavLinkActive(null, "Index"));
            // IsTreeOpen compares only the controller, returning "menu-open" or an empty string.
            Assert.Equal("menu-open", new ViewContext { RouteData = route }.IsTreeOpen("HomeController"));
            Assert.Equal("", new ViewContext { RouteData = route }.IsTreeOpen("Account"));
        }

        [Fact]
        public void EditorsAreRequiredAndGridButtonsShowIcons()
        {
            // AddValidation makes each editor required, with dynamic error display and model
            // errors shown.
            foreach (EditorSettings editor in new[] { new TextBoxSettings().AddValidation(), new ComboBoxSettings().AddValidation(), new SpinEditSettings().AddValidation() })
            {
                var validation = editor.Properties.ValidationSettings;
                Assert.Equal((true, Display.Dynamic, true), (validation.RequiredField.IsRequired, validation.Display, editor.ShowModelErrors));
            }
            // CustomButtonIcon switches the edit, delete and new buttons to image rendering with
            // fixed icon ids.
            var buttons = new GridViewSettings().CustomButtonIcon().SettingsCommandButton;
            Assert.Equal(new[] { "edit_customization_32x32", "dashboards_delete_svg_32x32", "actions_add_32x32" },
                new[] { buttons.EditButton, buttons.DeleteButton, buttons.NewButton }.Where(x => x.RenderMode == GridCommandButtonRenderMode.Image).Select(x => x.Image.IconID));
        }
    }
}
