/*
 * Identity entities: a user with a password hash and a many-to-many set of roles. BaseEntity
 * supplies the Id that IUser requires.
 */
using System.Collections.Generic;
using Microsoft.AspNet.Identity;
using Web.Framework.Common.Domain.Schema;

namespace Web.Framework.Common.Domain.Identity
{
    public class Users : BaseEntity, IUser
    {
        public string UserName { get; set; }
        public string PasswordHash { get; set; }
        public virtual ICollection<Roles> UserRoles { get; set; } = new List<Roles>();
    }

    public class Roles : BaseEntity
    {
        public string Name { get; set; }
    }
}
