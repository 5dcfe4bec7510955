/*
 * Wires the data and identity services into Autofac: ModelDb, a repository for each entity type,
 * the user store, both managers, the security service and the current request's authentication
 * manager.
 */
using System.Web;
using Autofac;
using Microsoft.AspNet.Identity;
using Microsoft.Owin.Security;
using Web.Framework.Common.Domain.Builders;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Infrastructure.Services;

namespace Web.Framework.Common.Infrastructure.Configuration
{
    /// <summary>
    /// Registers the library's services; AutofacConfig picks it up with the other modules.
    /// </summary>
    public class InfrastructureModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // This has no lifetime set, so each resolve makes a new ModelDb, and separately
            // resolved repositories don't share one.
            builder.RegisterType<ModelDb>().AsSelf();
            builder.RegisterGeneric(typeof(Repository<>)).As(typeof(IRepository<>));
            builder.RegisterType<ApplicationUserStore>().As<IUserStore<Users>>();
            builder.RegisterType<ApplicationUserManager>().AsSelf();
            builder.RegisterType<ApplicationSignInManager>().AsSelf();
            // This is evaluated at resolve time, so it needs a current request whose items hold
            // the OWIN environment.
            builder.Register(c => HttpContext.Current.GetOwinContext().Authentication).As<IAuthenticationManager>();
            builder.RegisterType<SecurityService>().As<ISecurityService>();
        }
    }
}
