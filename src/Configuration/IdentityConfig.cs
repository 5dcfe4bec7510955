using System.Data.Entity;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using Web.Framework.Common.Domain.Builders;
using Web.Framework.Common.Domain.Identity;

namespace Web.Framework.Common.Infrastructure.Configuration
{
    /// <summary>
    /// Users of ModelDb for Identity; soft-deleted users are not found.
    /// </summary>
    public class ApplicationUserStore : IUserPasswordStore<Users>
    {
        private readonly ModelDb _db;
        public ApplicationUserStore(ModelDb db)
        {
            _db = db;
        }

        public Task<Users> FindByNameAsync(string userName)
        {
            return _db.Users.FirstOrDefaultAsync(x => x.UserName == userName && x.Deleted != true);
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
