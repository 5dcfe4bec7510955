/*
 * Wraps the AutoMapper instance from the MVC dependency resolver for conversions between entities
 * and models, fetching the mapper on each call. The queryable ToModel forms use ProjectTo, so the
 * map becomes part of the query's projection instead of loading whole objects. The single-object
 * forms map in memory. Despite the name, two overloads map from a model to an entity type.
 */
using AutoMapper;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Web.Framework.Common.Domain.Schema;
using Web.Framework.Common.Infrastructure.Services;
using Web.Framework.Common.Models;

namespace Web.Framework.Common.Infrastructure.Extension
{
    public static class AutoMapperHelper
    {
        /// <summary>
        /// Adapts a resolver that reads only the source object to MapFrom, which passes both source
        /// and destination.
        /// </summary>
        public static void ResolveUsing<TSource, TDestination, TMember, TResult>(
            this IMemberConfigurationExpression<TSource, TDestination, TMember> member,
            Func<TSource, TResult> resolver) => member.MapFrom((src, dest) => resolver(src));
        public static IQueryable<TDestination> ToModel<TDestination>(this IQueryable<IBaseEntity> query)
            where TDestination : BaseModel
        {
            var mapper = DependencyResolver.Current.GetService<IMapper>();
            return mapper.ProjectTo<TDestination>(query);
        }

        public static TDestination ToModel<TDestination>(this IBaseEntity baseEntity)
            where TDestination : BaseModel
        {
            var mapper = DependencyResolver.Current.GetService<IMapper>();
            return mapper.Map<TDestination>(baseEntity);
        }

        public static IQueryable<TDestination> ToModel<TDestination>(this IQueryable<BaseModel> query)
          where TDestination : IBaseEntity
        {
            var mapper = DependencyResolver.Current.GetService<IMapper>();
            return mapper.ProjectTo<TDestination>(query);
        }

        public static TDestination ToModel<TDestination>(this BaseModel baseEntity)
          where TDestination : IBaseEntity
        {
            var mapper = DependencyResolver.Current.GetService<IMapper>();
            return mapper.Map<TDestination>(baseEntity);
        }


    }
}
