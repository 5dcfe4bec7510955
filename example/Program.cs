/*
 * Runs the library end to end on a fresh SQLite database. The tables are built from the migrations
 * and the container is installed, and then three requests follow in order. The first inserts a
 * user with a hashed password and an Admin role. The second logs in through ISecurityService and
 * checks that the OWIN sign-in grant carries that user's id. The third, made as that user, adds
 * menus, maps them to MenuModel and asks UserIsInRoles about two roles. Each WebHost.Request
 * replaces HttpContext.Current, so services resolved after it see that request.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Extensions.DependencyInjection;
using Stubs;
using Web.Framework.Common.Domain.Builders;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Domain.Schema;
using Web.Framework.Common.Infrastructure.Configuration;
using Web.Framework.Common.Infrastructure.Extension;
using Web.Framework.Common.Infrastructure.Models;
using Web.Framework.Common.Infrastructure.Services;
using Web.Framework.Common.Models;

namespace Example
{
    /// <summary>
    /// An application's start with the library, then requests that use it, on the SQLite stand-in
    /// of ModelDb. The user admin@example.com has the password "secret"; the login takes the
    /// password given on the command line.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // This must come first: it deletes and rebuilds the database file, so data from
            // earlier runs is gone.
            SQLiteConfiguration.CreateTables(typeof(ModelDb).Assembly);
            AutofacConfig.RegisterDependencies(new ServiceCollection().AddAutoMapperConfig());
            Console.WriteLine("start: AutoMapper profiles and the container installed for MVC and Web API");

            WebHost.Request(null);
            Users user = DependencyResolver.Current.GetService<IRepository<Users>>().Insert(new Users
            {
                UserName = "admin@example.com",
                PasswordHash = new PasswordHasher().HashPassword("secret"),
                UserRoles = { new Roles { Id = Guid.NewGuid().ToString(), Name = "Admin" } }
            });
            Console.WriteLine($"user: {user.UserName} in role Admin");

            var owin = WebHost.Request(null);
            // Only a first argument equal to secret matches the hash stored above.
            var login = new LoginModel { Email = user.UserName, Password = args.FirstOrDefault() };
            SignInStatus status = DependencyResolver.Current.GetService<ISecurityService>().Login(login).Result;
            // AuthenticationResponseGrant stays null unless the login signed in, and then the
            // comparison is false.
            Console.WriteLine($"login: {status}, signed in: {owin.Authentication.AuthenticationResponseGrant?.Identity.GetUserId() == user.Id}");

            WebHost.Request(user.Id);
            var menus = DependencyResolver.Current.GetService<IRepository<Menus>>();
            foreach (string name in new[] { "Home", "Users", "Reports" }) menus.Insert(new Menus { Name = name, Controller = name, Action = "Index" });
            Console.WriteLine("menus: " + string.Join(", ", menus.GetAll().ToModel<MenuModel>().Select(x => x.Name)));
            Console.WriteLine($"in role Admin: {HttpContext.Current.User.UserIsInRoles("Admin")}, in role User: {HttpContext.Current.User.UserIsInRoles("User")}");
        }
    }
}
