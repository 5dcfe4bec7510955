/*
 * Issues OAuth bearer tokens from a user name and password for the OWIN authorization server.
 * GrantResourceOwnerCredentials checks the credentials through the ApplicationUserManager from the
 * MVC resolver. It builds one identity for the token ticket and one for a cookie sign-in, and
 * stores the user name as a ticket property, which TokenEndpoint copies into the token response.
 * The client checks accept only a missing client id, or the public client redirecting to the site
 * root.
 */
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Microsoft.Owin.Security.OAuth;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity.Owin;
using Web.Framework.Common.Infrastructure.Configuration;
using System.Web.Mvc;
using Web.Framework.Common.Domain.Identity;

namespace Web.Framework.Common.Infrastructure.Providers
{
    public class ApplicationOAuthProvider : OAuthAuthorizationServerProvider
    {
        private readonly string _publicClientId;

        public ApplicationOAuthProvider(string publicClientId)
        {
            if (publicClientId == null)
            {
                throw new ArgumentNullException("publicClientId");
            }

            _publicClientId = publicClientId;
        }

        public override async Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            var userManager = DependencyResolver.Current.GetService<ApplicationUserManager>();
            Users user = await userManager.FindAsync(context.UserName, context.Password);

            // An unknown user or a wrong password sets invalid_grant and returns before any ticket
            // or cookie is made.
            if (user == null)
            {
                context.SetError("invalid_grant", "The user name or password is incorrect.");
                return;
            }

            ClaimsIdentity oAuthIdentity = await GenerateUserIdentityAsync(userManager, OAuthDefaults.AuthenticationType, user);
            ClaimsIdentity cookiesIdentity = await GenerateUserIdentityAsync(userManager, CookieAuthenticationDefaults.AuthenticationType, user);

            AuthenticationProperties properties = CreateProperties(user.UserName);
            AuthenticationTicket ticket = new AuthenticationTicket(oAuthIdentity, properties);
            // The ticket carries the bearer identity, while the cookie identity is signed in
            // separately on the same request, so a successful caller gets both a token and an
            // authentication cookie.
            context.Validated(ticket);
            context.Request.Context.Authentication.SignIn(cookiesIdentity);
        }
        public async Task<ClaimsIdentity> GenerateUserIdentityAsync(ApplicationUserManager manager, string authenticationType, Users user)
        {
            return await manager.CreateIdentityAsync(user, authenticationType);
        }
        public override Task TokenEndpoint(OAuthTokenEndpointContext context)
        {
            foreach (KeyValuePair<string, string> property in context.Properties.Dictionary)
            {
                context.AdditionalResponseParameters.Add(property.Key, property.Value);
            }

            return Task.FromResult<object>(null);
        }

        public override Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            // Only requests with no client id are validated; any supplied client id leaves the
            // context unvalidated.
            if (context.ClientId == null)
            {
                context.Validated();
            }

            return Task.FromResult<object>(null);
        }

        public override Task ValidateClientRedirectUri(OAuthValidateClientRedirectUriContext context)
        {
            if (context.ClientId == _publicClientId)
            {
                // The expected address is the root of the current request's host, so a request to
                // any path on that host allows only a redirect to the host followed by a single
                // slash.
                Uri expectedRootUri = new Uri(context.Request.Uri, "/");

                if (expectedRootUri.AbsoluteUri == context.RedirectUri)
                {
                    context.Validated();
                }
            }

            return Task.FromResult<object>(null);
        }

        public static AuthenticationProperties CreateProperties(string userName)
        {
            IDictionary<string, string> data = new Dictionary<string, string>
            {
                { "userName", userName }
            };
            return new AuthenticationProperties(data);
        }
    }
}
