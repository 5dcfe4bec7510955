/*
 * The login entry point, which reports the outcome as an Identity SignInStatus.
 */
using System.Threading.Tasks;
using Microsoft.AspNet.Identity.Owin;
using Web.Framework.Common.Infrastructure.Models;

namespace Web.Framework.Common.Infrastructure.Services
{
    public interface ISecurityService
    {
        Task<SignInStatus> Login(LoginModel item);
    }
}
