/*
 * Checks roles for MVC actions. UserIsInRoles resolves the user repository from the MVC dependency
 * resolver and asks whether the signed-in user's id matches a non-deleted user holding any of the
 * named roles. OnUserAuthorizationAttribute runs that role check and then a check on its Method
 * value. A failed check sets a redirect result carrying the route value security=unauthorized.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Domain.Schema;
using Web.Framework.Common.Infrastructure.Services;
using Microsoft.AspNet.Identity;

namespace Web.Framework.Common.Infrastructure.Extension
{
    public static class AuthorizationHelper
    {
        public static bool UserIsInRoles(this IPrincipal principal, params string[] roles)
        {
            var userRepository = DependencyResolver.Current.GetService<IRepository<Users>>();
            var menusRepository = DependencyResolver.Current.GetService<IRepository<Menus>>();
            var userId = principal.Identity.GetUserId();
            // Anonymous principals have no user id, so they fail the check without a query.
            if (string.IsNullOrEmpty(userId)) return false;
            // Role names are matched exactly against the list; an empty roles array matches
            // nobody.
            return userRepository.GetAll(x => x.UserRoles.Any(m => roles.Contains(m.Name)) && x.Id == userId).Any();
        }
    }

    public class OnUserAuthorizationAttribute : AuthorizeAttribute
    {
        public string UserRoles { get; set; }
        public Method Method { get; set; }
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext.HttpContext.User.Identity.IsAuthenticated) base.OnAuthorization(filterContext);
            UserRoleValidation(filterContext);
            ModuleValidation(filterContext);
            base.OnAuthorization(filterContext);
        }


        /// <summary>
        /// Read, Create, Update and Delete pass untouched; any other Method value replaces the
        /// result with the unauthorized redirect.
        /// </summary>
        private void ModuleValidation(AuthorizationContext filterContext)
        {
            var modules = DependencyResolver.Current.GetService<IRepository<Module>>();
            switch (Method)
            {
                case Method.Read:
                    break;
                case Method.Create:
                    break;
                case Method.Update:
                    break;
                case Method.Delete:
                    break;
                default:
                    filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary {
                        {"security","unauthorized" }
                    });
                    break;
            }
        }

        private void UserRoleValidation(AuthorizationContext filterContext)
        {
            // An empty or unset UserRoles skips the role check. The list is split on commas and
            // trimmed, so "Admin, Editor" becomes Admin and Editor.
            if (!string.IsNullOrEmpty(UserRoles))
            {
                var roles = UserRoles.Split(',').Select(x => x.Trim()).ToArray();
                if (!filterContext.HttpContext.User.UserIsInRoles(roles))
                {
                    filterContext.Result = new RedirectToRouteResult(new RouteValueDictionary
                                {
                                    { "security", "unauthorized" }
                                });
                }
            }
        }
    }
}
