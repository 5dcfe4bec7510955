using System;
using System.Configuration;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Security.Claims;
using System.Web;
using Autofac;
using FluentMigrator.Runner;
using Microsoft.AspNet.Identity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Owin;
using Web.Framework.Common.Domain.Builders;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Infrastructure.Configuration;
using Web.Framework.Common.Infrastructure.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// What an application's start does, once for all tests, on a SQLite file that gets its tables
    /// from the library's migration; and a request of a signed-in or anonymous user.
    /// </summary>
    public static class App
    {
        public static readonly IContainer Container;

        static App()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ModelDb"].ConnectionString;
            // Mono's System.Web puts a web configuration in place of the application's at the first
            // request, and finds no web.config outside a web host: the application's is put back.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object appConfig = configSystem.GetValue(null);
            new HttpRequest("", "http://localhost/", "");
            configSystem.SetValue(null, appConfig);
            File.Delete("model.db");
            using (var provider = new ServiceCollection().AddFluentMigratorCore()
                .ConfigureRunner(rb => rb.AddSQLite().WithGlobalConnectionString(connectionString).ScanIn(typeof(ModelDb).Assembly).For.Migrations())
                .BuildServiceProvider())
            {
                provider.GetRequiredService<IMigrationRunner>().MigrateUp();
            }
            Container = AutofacConfig.RegisterDependencies(new ServiceCollection().AddAutoMapperConfig());
        }

        public static Users AddUser(string userName, string password, params string[] roles)
        {
            Request(null);
            return Container.Resolve<IRepository<Users>>().Insert(new Users
            {
                UserName = userName,
                PasswordHash = new PasswordHasher().HashPassword(password),
                UserRoles = roles.Select(x => new Roles { Id = Guid.NewGuid().ToString(), Name = x }).ToList()
            });
        }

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
