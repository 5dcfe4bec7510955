// Stand-in for Microsoft.Owin.Security, .OAuth and .Cookies (not served here): the ticket, the
// OAuth provider and its contexts, the defaults. The OAuth server that calls it is not rebuilt.
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace Microsoft.Owin.Security
{
    public class AuthenticationTicket
    {
        public AuthenticationTicket(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            Identity = identity;
            Properties = properties;
        }

        public ClaimsIdentity Identity { get; }
        public AuthenticationProperties Properties { get; }
    }
}

namespace Microsoft.Owin.Security.Cookies
{
    public static class CookieAuthenticationDefaults
    {
        public const string AuthenticationType = "Cookies";
    }
}

namespace Microsoft.Owin.Security.OAuth
{
    public static class OAuthDefaults
    {
        public const string AuthenticationType = "Bearer";
    }

    /// <summary>A request's context that the provider validates or rejects.</summary>
    public class BaseValidatingContext
    {
        public BaseValidatingContext(IOwinContext context)
        {
            Request = context.Request;
        }

        public IOwinRequest Request { get; }
        public bool IsValidated { get; private set; }
        public string Error { get; private set; }
        public string ErrorDescription { get; private set; }

        /// <summary>
        /// This returns nothing here; the real Validated returns a bool and also clears a HasError
        /// flag that this stub lacks.
        /// </summary>
        public void Validated()
        {
            IsValidated = true;
        }

        public void SetError(string error, string errorDescription = null)
        {
            IsValidated = false;
            Error = error;
            ErrorDescription = errorDescription;
        }
    }

    public class OAuthGrantResourceOwnerCredentialsContext : BaseValidatingContext
    {
        public OAuthGrantResourceOwnerCredentialsContext(IOwinContext context, string userName, string password) : base(context)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }
        public string Password { get; }
        public AuthenticationTicket Ticket { get; private set; }

        public void Validated(AuthenticationTicket ticket)
        {
            Ticket = ticket;
            Validated();
        }
    }

    public class OAuthTokenEndpointContext : BaseValidatingContext
    {
        /// <summary>
        /// Only the ticket's properties are kept; the real context also exposes the ticket's
        /// Identity.
        /// </summary>
        public OAuthTokenEndpointContext(IOwinContext context, AuthenticationTicket ticket) : base(context)
        {
            Properties = ticket.Properties;
        }

        public AuthenticationProperties Properties { get; }
        public IDictionary<string, object> AdditionalResponseParameters { get; } = new Dictionary<string, object>();
    }

    public class OAuthValidateClientAuthenticationContext : BaseValidatingContext
    {
        /// <summary>
        /// The real context also offers Validated(clientId) and helpers that read client
        /// credentials, which this stub lacks.
        /// </summary>
        public OAuthValidateClientAuthenticationContext(IOwinContext context, string clientId) : base(context)
        {
            ClientId = clientId;
        }

        public string ClientId { get; }
    }

    public class OAuthValidateClientRedirectUriContext : BaseValidatingContext
    {
        public OAuthValidateClientRedirectUriContext(IOwinContext context, string clientId, string redirectUri) : base(context)
        {
            ClientId = clientId;
            RedirectUri = redirectUri;
        }

        public string ClientId { get; }
        public string RedirectUri { get; }
    }

    public class OAuthAuthorizationServerProvider
    {
        public virtual Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context) => Task.FromResult(0);
        public virtual Task TokenEndpoint(OAuthTokenEndpointContext context) => Task.FromResult(0);
        public virtual Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context) => Task.FromResult(0);
        public virtual Task ValidateClientRedirectUri(OAuthValidateClientRedirectUriContext context) => Task.FromResult(0);
    }
}
