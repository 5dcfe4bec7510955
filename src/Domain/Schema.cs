using System;

namespace Web.Framework.Common.Domain.Schema
{
    public interface IBaseEntity
    {
    }

    /// <summary>
    /// Key, soft-delete flag and audit stamps that Repository fills on every entity.
    /// </summary>
    public class BaseEntity : IBaseEntity
    {
        public string Id { get; set; }
        public bool? Deleted { get; set; }
        public DateTime CreatedOnUtc { get; set; }
        public DateTime UpdateOnUtc { get; set; }
        public string CreatedBy { get; set; }
        public string UpdatedBy { get; set; }
    }

    public class Menus : BaseEntity
    {
        public string Name { get; set; }
        public string Controller { get; set; }
        public string Action { get; set; }
    }

    public class Module : BaseEntity
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Starts at 1 so an unset Method is none of the four.
    /// </summary>
    public enum Method
    {
        Read = 1,
        Create,
        Update,
        Delete
    }
}
