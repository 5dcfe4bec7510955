/*
 * Produces CSS class names for a sidebar by comparing a link's controller, and for nav links also
 * its action, with the current route. A Controller suffix is accepted: any name containing
 * controller is lowercased and every occurrence is removed, so HomeController becomes home.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Web.Framework.Common.Infrastructure.Extension
{
    public static class SidebarHelper
    {

        public static string IsNavLinkActive(this HttpContext httpContext, string controller,string action)
        {
            // Both route values must be present, since a missing Action or Controller makes
            // ToString throw.
            var currentAction = httpContext.Request.RequestContext.RouteData.Values["Action"].ToString().ToLower();//we get current action
            var currentController = httpContext.Request.RequestContext.RouteData.Values["Controller"].ToString().ToLower();// we get current controller
            controller = controller == null ? null : controller.ToLower().Contains("controller") ? controller.ToLower().Replace("controller", "") : controller;
            // The comparison ignores case, so the action Index matches a route value of index; a
            // null action never matches.
            if (string.Equals(controller, currentController,StringComparison.CurrentCultureIgnoreCase)&& string.Equals(action, currentAction,StringComparison.CurrentCultureIgnoreCase))//if controller and action are equal to current controller and action
            {
                return "nav-link active";
            }
            return "nav-link";
        }
        public static string IsTreeOpen(this ViewContext viewContext, string controller)
        {
            var currentController = viewContext.RouteData.Values["Controller"].ToString().ToLower();// we get current controller
            controller = controller == null ? null : controller.ToLower().Contains("controller") ? controller.ToLower().Replace("controller", "") : controller;
            if (string.Equals(controller, currentController, StringComparison.CurrentCultureIgnoreCase))
            {
                return "menu-open";
            }
            return "";
        }
    }
}
