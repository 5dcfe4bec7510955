// Stand-in for Microsoft.AspNet.Identity.Core and .Owin, and Microsoft.Owin.Host.SystemWeb's
// GetOwinContext (not served here): password users, a PBKDF2 hasher and sign-in on OWIN.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Microsoft.Owin;
using Microsoft.Owin.Security;

namespace Microsoft.AspNet.Identity
{
    public interface IUser
    {
        string Id { get; }
        string UserName { get; set; }
    }

    public interface IUserStore<TUser> where TUser : class, IUser
    {
        Task<TUser> FindByNameAsync(string userName);
    }

    public interface IUserPasswordStore<TUser> : IUserStore<TUser> where TUser : class, IUser
    {
        Task<string> GetPasswordHashAsync(TUser user);
    }

    /// <summary>Base64 of a 16-byte salt followed by 32 bytes of PBKDF2 (1000 rounds).</summary>
    public class PasswordHasher
    {
        public string HashPassword(string password)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, 16, 1000))
            {
                // Identity's hasher puts a format byte ahead of the salt, making 49 bytes; this
                // stub writes 48 bytes with no such byte, so the two formats don't verify each
                // other.
                return Convert.ToBase64String(pbkdf2.Salt.Concat(pbkdf2.GetBytes(32)).ToArray());
            }
        }

        /// <summary>
        /// This returns a bool, where Identity returns a PasswordVerificationResult.
        /// </summary>
        public bool VerifyHashedPassword(string hashedPassword, string providedPassword)
        {
            byte[] stored = hashedPassword == null ? new byte[0] : Convert.FromBase64String(hashedPassword);
            if (stored.Length != 48) return false;
            using (var pbkdf2 = new Rfc2898DeriveBytes(providedPassword, stored.Take(16).ToArray(), 1000))
            {
                return pbkdf2.GetBytes(32).SequenceEqual(stored.Skip(16));
            }
        }
    }

    public class UserManager<TUser> where TUser : class, IUser
    {
        public UserManager(IUserStore<TUser> store)
        {
            Store = store;
        }

        protected IUserStore<TUser> Store { get; }
        public PasswordHasher PasswordHasher { get; set; } = new PasswordHasher();

        public virtual async Task<TUser> FindAsync(string userName, string password)
        {
            TUser user = await Store.FindByNameAsync(userName);
            if (user == null || !(Store is IUserPasswordStore<TUser> passwords)) return null;
            string hash = await passwords.GetPasswordHashAsync(user);
            return PasswordHasher.VerifyHashedPassword(hash, password) ? user : null;
        }

        public virtual Task<ClaimsIdentity> CreateIdentityAsync(TUser user, string authenticationType)
        {
            var identity = new ClaimsIdentity(authenticationType, ClaimTypes.Name, ClaimTypes.Role);
            // Identity's claims factory also adds security-stamp and identity-provider claims;
            // this stub adds only the id and the name.
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, user.Id));
            identity.AddClaim(new Claim(ClaimTypes.Name, user.UserName));
            return Task.FromResult(identity);
        }
    }

    public static class IdentityExtensions
    {
        public static string GetUserId(this IIdentity identity) =>
            (identity as ClaimsIdentity)?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
    }
}

namespace Microsoft.AspNet.Identity.Owin
{
    public enum SignInStatus
    {
        Success,
        LockedOut,
        RequiresVerification,
        Failure
    }

    public class SignInManager<TUser, TKey> where TUser : class, IUser
    {
        public SignInManager(UserManager<TUser> userManager, IAuthenticationManager authenticationManager)
        {
            UserManager = userManager;
            AuthenticationManager = authenticationManager;
        }

        public UserManager<TUser> UserManager { get; }
        public IAuthenticationManager AuthenticationManager { get; }

        /// <summary>No lockout store here, so shouldLockout changes nothing.</summary>
        public virtual async Task<SignInStatus> PasswordSignInAsync(string userName, string password, bool isPersistent, bool shouldLockout)
        {
            TUser user = await UserManager.FindAsync(userName, password);
            if (user == null) return SignInStatus.Failure;
            ClaimsIdentity identity = await UserManager.CreateIdentityAsync(user, "ApplicationCookie");
            AuthenticationManager.SignIn(new AuthenticationProperties { IsPersistent = isPersistent }, identity);
            return SignInStatus.Success;
        }
    }
}

namespace System.Web
{
    public static class HttpContextExtensions
    {
        /// <summary>The OWIN environment that the host keeps in the request's items.</summary>
        public static IOwinContext GetOwinContext(this HttpContext context) =>
            new OwinContext((IDictionary<string, object>)context.Items["owin.Environment"]);
    }
}
