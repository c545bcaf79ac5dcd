// Stand-in for the ZNetCS basic authentication package, which no registry here serves: a small
// HTTP Basic authentication handler with the members the dock controller's Startup and its
// AuthenticationEvents use (AddBasicAuthentication, Realm, EventsType, ValidatePrincipalAsync).
using System;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZNetCS.AspNetCore.Authentication.Basic
{
    public class BasicAuthenticationOptions : AuthenticationSchemeOptions
    {
        public string Realm { get; set; }
    }

    /// <summary>
    /// The credentials of a request. The events accept them by setting Principal.
    /// </summary>
    public class ValidatePrincipalContext
    {
        public ValidatePrincipalContext(AuthenticationScheme scheme, string userName, string password)
        {
            Scheme = scheme;
            UserName = userName;
            Password = password;
        }

        public AuthenticationScheme Scheme { get; }

        public string UserName { get; }

        public string Password { get; }

        public ClaimsPrincipal Principal { get; set; }
    }

    public class BasicAuthenticationEvents
    {
        public virtual Task ValidatePrincipalAsync(ValidatePrincipalContext context) => Task.CompletedTask;
    }

    public class BasicAuthenticationHandler : AuthenticationHandler<BasicAuthenticationOptions>
    {
        public BasicAuthenticationHandler(IOptionsMonitor<BasicAuthenticationOptions> options, ILoggerFactory logger, UrlEncoder encoder)
            : base(options, logger, encoder)
        {
        }

        protected new BasicAuthenticationEvents Events
        {
            get => (BasicAuthenticationEvents)base.Events;
            set => base.Events = value;
        }

        protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            if (!AuthenticationHeaderValue.TryParse(Request.Headers.Authorization, out var header)
                || !string.Equals(header.Scheme, "Basic", StringComparison.OrdinalIgnoreCase) || header.Parameter == null)
                return AuthenticateResult.NoResult();

            string credentials;
            try
            {
                credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Parameter));
            }
            catch (FormatException)
            {
                return AuthenticateResult.Fail("Malformed Basic credentials");
            }

            int idx = credentials.IndexOf(':');
            if (idx < 0)
                return AuthenticateResult.Fail("Malformed Basic credentials");

            var context = new ValidatePrincipalContext(Scheme, credentials[..idx], credentials[(idx + 1)..]);
            await Events.ValidatePrincipalAsync(context);

            if (context.Principal == null)
                return AuthenticateResult.Fail("Invalid user name or password");

            return AuthenticateResult.Success(new AuthenticationTicket(context.Principal, Scheme.Name));
        }

        protected override Task HandleChallengeAsync(AuthenticationProperties properties)
        {
            Response.StatusCode = StatusCodes.Status401Unauthorized;
            Response.Headers.WWWAuthenticate = $"Basic realm=\"{Options.Realm}\", charset=\"UTF-8\"";
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    using ZNetCS.AspNetCore.Authentication.Basic;
    using Microsoft.AspNetCore.Authentication;

    public static class BasicAuthenticationExtensions
    {
        public static AuthenticationBuilder AddBasicAuthentication(this AuthenticationBuilder builder, Action<BasicAuthenticationOptions> configureOptions)
        {
            return builder.AddScheme<BasicAuthenticationOptions, BasicAuthenticationHandler>("Basic", configureOptions);
        }
    }
}
