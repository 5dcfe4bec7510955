/*
 * Adapts ModelDb's users to ASP.NET Identity. The store looks users up by name through IRepository
 * and hands back the stored password hash. The user manager sits on that store, and the sign-in
 * manager pairs that manager with the OWIN authentication manager, so the container builds them as
 * a chain.
 */
using System.Data.Entity;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Infrastructure.Services;

namespace Web.Framework.Common.Infrastructure.Configuration
{
    /// <summary>
    /// Users of ModelDb for Identity; the repository's GetAll leaves soft-deleted users out.
    /// </summary>
    public class ApplicationUserStore : IUserPasswordStore<Users>
    {
        private readonly IRepository<Users> _users;
        public ApplicationUserStore(IRepository<Users> users)
        {
            _users = users;
        }

        public Task<Users> FindByNameAsync(string userName)
        {
            // If two users share a name, the first row returned is used; no match gives null.
            return _users.GetAll(x => x.UserName == userName).FirstOrDefaultAsync();
        }

        public Task<string> GetPasswordHashAsync(Users user)
        {
            return Task.FromResult(user.PasswordHash);
        }
    }

    public class ApplicationUserManager : UserManager<Users>
    {
        public ApplicationUserManager(IUserStore<Users> store) : base(store)
        {
        }
    }

    public class ApplicationSignInManager : SignInManager<Users, string>
    {
        public ApplicationSignInManager(ApplicationUserManager userManager, IAuthenticationManager authenticationManager)
            : base(userManager, authenticationManager)
        {
        }
    }
}
