using System;
using System.Linq;
using Autofac;
using Microsoft.AspNet.Identity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Owin;
using Stubs;
using Web.Framework.Common.Domain.Builders;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Infrastructure.Configuration;
using Web.Framework.Common.Infrastructure.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// What an application's start does, once for all tests, on the SQLite stand-in of ModelDb; a
    /// user with a hashed password and roles; and a request of a signed-in or anonymous user.
    /// </summary>
    public static class App
    {
        public static readonly IContainer Container;

        static App()
        {
            SQLiteConfiguration.CreateTables(typeof(ModelDb).Assembly);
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

        public static IOwinContext Request(string userId) => WebHost.Request(userId);
    }
}
