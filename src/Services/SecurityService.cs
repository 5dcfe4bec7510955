/*
 * Signs users in through the ASP.NET Identity sign-in manager, using the login model's email as
 * the user name.
 */
using System;
using System.Collections.Generic;
using Web.Framework.Common.Infrastructure.Configuration;
using Web.Framework.Common.Infrastructure.Models;
using Microsoft.AspNet.Identity.Owin;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;

namespace Web.Framework.Common.Infrastructure.Services
{
    public class SecurityService : ISecurityService
    {
        private readonly ApplicationSignInManager _signInManager;
        public SecurityService(ApplicationSignInManager signInManager)
        {
            _signInManager = signInManager;
        }

        public async Task<SignInStatus> Login(LoginModel item)
        {
            // A missing RememberMe gives a non-persistent cookie, and the false last argument
            // keeps failed attempts from counting toward lockout.
            return await _signInManager.PasswordSignInAsync(item.Email, item.Password, item.RememberMe.GetValueOrDefault(), false);
        }
    }
}
