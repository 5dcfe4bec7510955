// Stand-in for the web host (ASP.NET on IIS with OWIN's SystemWeb host), which is not rebuilt: the
// HttpContext of a request by a user, with the OWIN environment that the host keeps in its items.
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Claims;
using System.Web;
using Microsoft.Owin;

namespace Stubs
{
    public static class WebHost
    {
        static WebHost()
        {
            // Mono's System.Web puts a web configuration in place of the application's at the first
            // request, and finds no web.config outside a web host: the application's is put back.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            ConfigurationManager.GetSection("connectionStrings");
            object appConfig = configSystem.GetValue(null);
            new HttpRequest("", "http://localhost/", "");
            configSystem.SetValue(null, appConfig);
        }

        /// <summary>Makes HttpContext.Current a request by the user with this id, or by nobody.</summary>
        public static IOwinContext Request(string userId)
        {
            var identity = userId == null ? new ClaimsIdentity() : new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, userId) }, "Test");
            var owin = new OwinContext();
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null)) { User = new ClaimsPrincipal(identity) };
            HttpContext.Current.Items["owin.Environment"] = owin.Environment;
            return owin;
        }
    }
}
