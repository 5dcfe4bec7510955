// Stand-in for Autofac.Integration.Mvc and Autofac.Integration.WebApi (Autofac.Mvc5 and
// Autofac.WebApi2, not served here): controller registration and resolvers over the container.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Http.Controllers;
using System.Web.Mvc;

namespace Autofac.Integration.Mvc
{
    public static class RegistrationExtensions
    {
        public static void RegisterControllers(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            // Unlike Autofac, which also requires a name ending in Controller, this registers
            // every type assignable to IController.
            builder.RegisterAssemblyTypes(assemblies).AssignableTo<IController>();
        }
    }

    public class AutofacDependencyResolver : IDependencyResolver
    {
        protected readonly ILifetimeScope _container;
        public AutofacDependencyResolver(ILifetimeScope container)
        {
            _container = container;
        }

        public object GetService(Type serviceType) => _container.ResolveOptional(serviceType);

        public IEnumerable<object> GetServices(Type serviceType) =>
            (IEnumerable<object>)_container.Resolve(typeof(IEnumerable<>).MakeGenericType(serviceType));
    }
}

namespace Autofac.Integration.WebApi
{
    public static class RegistrationExtensions
    {
        public static void RegisterApiControllers(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            // Here, too, no Controller name suffix is required.
            builder.RegisterAssemblyTypes(assemblies).AssignableTo<IHttpController>();
        }
    }

    /// <summary>Resolves as the MVC resolver does, and scopes.</summary>
    public class AutofacWebApiDependencyResolver : Mvc.AutofacDependencyResolver, System.Web.Http.Dependencies.IDependencyResolver
    {
        public AutofacWebApiDependencyResolver(ILifetimeScope container) : base(container)
        {
        }

        public System.Web.Http.Dependencies.IDependencyScope BeginScope() => new AutofacWebApiDependencyResolver(_container.BeginLifetimeScope());

        public void Dispose() => _container.Dispose();
    }
}
