/*
 * Lets entity configuration be written as a callback chain: Has and HasDefinition run the given
 * action on the entity configuration and return that same configuration. The two differ only in
 * their constraint: BaseEntity for Has, and the empty DomainEntity class, which implements
 * IBaseEntity, for HasDefinition.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;

namespace Web.Framework.Common.Infrastructure.Extension
{
  public static  class ModelBuilderHelper
    {
        private static StructuralTypeConfiguration<object> _properties;
        public static EntityTypeConfiguration<TEntity> Has<TEntity>(this EntityTypeConfiguration<TEntity> entity, Action<EntityTypeConfiguration<TEntity>> properties) where TEntity : Domain.Schema.BaseEntity
        {
            properties(entity);
            return entity;
        }
        public static EntityTypeConfiguration<TEntity> HasDefinition<TEntity>(this EntityTypeConfiguration<TEntity> entity, Action<EntityTypeConfiguration<TEntity>> properties) where TEntity : DomainEntity
        {
            properties(entity);
            return entity;
        }
    }

        public class DomainEntity : Domain.Schema.IBaseEntity
        {
         
        }
    }
