/*
 * Builds the application's Autofac container and makes it the resolver for both MVC and Web API.
 * The service collection is copied in first. Controllers, the concrete Autofac modules found in
 * the loaded assemblies and the migration manager are added after it, so a later registration of
 * the same service wins over the copied one. After the build, FluentValidation for both stacks is
 * pointed at an Autofac validator factory and the global resolvers are set. That is what lets
 * DependencyResolver.Current in the helpers and in the OAuth provider resolve repositories and the
 * mapper.
 */
using System;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Core;
using Autofac.Extensions.DependencyInjection;
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Autofac.Integration.WebApi;
using Web.Framework.Common.Factories;
using System.Web.Http;
using Autofac.Integration.Mvc;
using System.Web.Mvc;
using Web.Framework.Common.Infrastructure.Services;
using Web.Framework.Common.Infrastructure.Services.Interfaces;

namespace Web.Framework.Common.Infrastructure.Configuration
{
    public class AutofacConfig
    {
        private static IContainer _autofacContainer;
        public static IContainer RegisterDependencies(IServiceCollection serviceCollection)
        {
            ContainerBuilder builder = new ContainerBuilder();
            builder.Populate(serviceCollection);
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies().OrderBy(x => x.FullName).ToArray();
            builder.RegisterControllers(assemblies);
            builder.RegisterApiControllers(assemblies);
            foreach (var assembly in assemblies)
            {
                foreach (var type in assembly.GetTypes())
                {
                    try
                    {
                        if (typeof(IModule).IsAssignableFrom(type))
                        {
                         }

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        throw;
                    }
                }
            }
            // Each non-abstract IModule type in any loaded assembly, library assemblies included,
            // is created through a public parameterless constructor; a module without one makes
            // CreateInstance throw and stops the build.
            var modules = assemblies.SelectMany(x => x.GetTypes().Where(m => typeof(IModule).IsAssignableFrom(m))).Where(x => !x.IsAbstract).Select(x => (IModule)Activator.CreateInstance(x)).ToList();
            foreach (var module in modules)
            {
                builder.RegisterModule(module);
            }

            builder.RegisterType<MigrationManager>().As <IMigrationManager> ();
            IContainer container = builder.Build();
            // With both implicit required checks off, non-nullable value-type properties are not
            // treated as required unless a validator says so.
            FluentValidation.Mvc.FluentValidationModelValidatorProvider.Configure(p =>
            {
                p.ValidatorFactory = new AutofacValidatorFactory();
                p.AddImplicitRequiredValidator = false;
                DataAnnotationsModelValidatorProvider.AddImplicitRequiredAttributeForValueTypes = false;
            });
            FluentValidation.WebApi.FluentValidationModelValidatorProvider.Configure(GlobalConfiguration.Configuration, p =>
            {
                p.ValidatorFactory = new AutofacValidatorFactory();
            });
            DependencyResolver.SetResolver(new AutofacDependencyResolver(container));
            GlobalConfiguration.Configuration.DependencyResolver = new AutofacWebApiDependencyResolver(container);
            return container;
        }
    }
}
