/*
 * Tests of sign-in through ISecurityService and of ApplicationOAuthProvider. Each password check
 * starts an anonymous request and then inspects the status or context the call produced, and the
 * AuthenticationResponseGrant left on that request's OWIN authentication. The OAuth client checks
 * use a bare OwinContext whose scheme, host and path give the site root.
 */
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Microsoft.Owin.Security.OAuth;
using Web.Framework.Common.Domain.Identity;
using Web.Framework.Common.Infrastructure.Models;
using Web.Framework.Common.Infrastructure.Providers;
using Web.Framework.Common.Infrastructure.Services;
using Xunit;

namespace Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Returns both the status and the grant that the login left on the OWIN authentication
        /// manager.
        /// </summary>
        private static async Task<(SignInStatus, AuthenticationResponseGrant)> Login(string email, string password, bool? rememberMe)
        {
            IOwinContext owin = App.Request(null);
            var security = DependencyResolver.Current.GetService<ISecurityService>();
            SignInStatus status = await security.Login(new LoginModel { Email = email, Password = password, RememberMe = rememberMe });
            return (status, owin.Authentication.AuthenticationResponseGrant);
        }

        [Fact]
        public async Task LoginSignsInOnlyWithTheRightEmailAndPassword()
        {
            Users user = App.AddUser("login@test", "secret");
            var (status, grant) = await Login("login@test", "secret", true);
            Assert.Equal(SignInStatus.Success, status);
            Assert.Equal(user.Id, grant.Identity.GetUserId());
            // RememberMe true makes the sign-in persistent; null, tried next, does not.
            Assert.True(grant.Properties.IsPersistent);
            (status, grant) = await Login("login@test", "secret", null);
            Assert.False(grant.Properties.IsPersistent);

            // A wrong password and an unknown email both give Failure and leave no grant on the
            // request.
            Assert.Equal((SignInStatus.Failure, null), await Login("login@test", "wrong", true));
            Assert.Equal((SignInStatus.Failure, null), await Login("nobody@test", "secret", true));
        }

        [Fact]
        public async Task PasswordGrantValidatesTheUsersTicketAndTokenEndpointReturnsItsProperties()
        {
            Users user = App.AddUser("oauth@test", "secret");
            // "self" is the client id the provider accepts in the redirect check below.
            var provider = new ApplicationOAuthProvider("self");
            IOwinContext owin = App.Request(null);
            var grant = new OAuthGrantResourceOwnerCredentialsContext(owin, "oauth@test", "secret");
            await provider.GrantResourceOwnerCredentials(grant);
            Assert.True(grant.IsValidated);
            Assert.Equal((OAuthDefaults.AuthenticationType, user.Id, "oauth@test"), (grant.Ticket.Identity.AuthenticationType, grant.Ticket.Identity.GetUserId(), grant.Ticket.Identity.Name));
            Assert.Equal("oauth@test", grant.Ticket.Properties.Dictionary["userName"]);
            // Besides the bearer ticket, a successful password grant also signs the user in with a
            // cookie identity on the request.
            Assert.Equal(CookieAuthenticationDefaults.AuthenticationType, owin.Authentication.AuthenticationResponseGrant.Identity.AuthenticationType);

            var token = new OAuthTokenEndpointContext(owin, grant.Ticket);
            // TokenEndpoint copies the ticket's properties, such as userName, into the token
            // response.
            await provider.TokenEndpoint(token);
            Assert.Equal("oauth@test", token.AdditionalResponseParameters["userName"]);

            owin = App.Request(null);
            var wrong = new OAuthGrantResourceOwnerCredentialsContext(owin, "oauth@test", "wrong");
            await provider.GrantResourceOwnerCredentials(wrong);
            // Wrong credentials give the OAuth error invalid_grant, with no ticket and no cookie
            // sign-in.
            Assert.Equal((false, "invalid_grant", "The user name or password is incorrect."), (wrong.IsValidated, wrong.Error, wrong.ErrorDescription));
            Assert.Null(wrong.Ticket);
            Assert.Null(owin.Authentication.AuthenticationResponseGrant);
        }

        [Fact]
        public async Task ClientChecksValidateOnlyAnonymousClientsAndThePublicClientsRoot()
        {
            var provider = new ApplicationOAuthProvider("self");
            var owin = new OwinContext();
            owin.Request.Scheme = "http";
            owin.Request.Host = new HostString("localhost:5000");
            owin.Request.Path = new PathString("/Token");
            async Task<bool> Redirect(string clientId, string redirectUri)
            {
                var context = new OAuthValidateClientRedirectUriContext(owin, clientId, redirectUri);
                await provider.ValidateClientRedirectUri(context);
                return context.IsValidated;
            }
            async Task<bool> Authenticate(string clientId)
            {
                var context = new OAuthValidateClientAuthenticationContext(owin, clientId);
                await provider.ValidateClientAuthentication(context);
                return context.IsValidated;
            }

            // A redirect is validated only when the client id is "self" and the URI is exactly the
            // root, so any other path fails.
            Assert.True(await Redirect("self", "http://localhost:5000/"));
            Assert.False(await Redirect("other", "http://localhost:5000/"));
            Assert.False(await Redirect("self", "http://localhost:5000/elsewhere"));
            // Client authentication validates only a request with no client id.
            Assert.True(await Authenticate(null));
            Assert.False(await Authenticate("self"));
            Assert.Throws<ArgumentNullException>(() => new ApplicationOAuthProvider(null));
        }
    }
}
