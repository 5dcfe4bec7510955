/*
 * Registers AutoMapper with each assembly loaded at call time that holds a concrete Profile
 * subclass, such as ModelMappingConfiguration. Assemblies loaded later are not scanned, so their
 * profiles stay unregistered.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Reflection;

namespace Web.Framework.Common.Infrastructure.Configuration
{
    public static class AutoMapperConfig
    {
        public static IServiceCollection AddAutoMapperConfig(this IServiceCollection services)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => x.GetTypes().Any(m => typeof(Profile).IsAssignableFrom(m) && !m.IsAbstract)).ToArray();
            services.AddAutoMapper(assemblies);
            return services;
        }
    }
}
