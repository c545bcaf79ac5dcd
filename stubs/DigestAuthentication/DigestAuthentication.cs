// Stand-in for the FlakeyBit digest authentication package, which no registry here serves: a small
// HTTP Digest (RFC 7616, MD5, qop=auth) authentication handler with the members the dock
// controller's Startup and its HttpDigestProvider use (IUsernameHashedSecretProvider,
// DigestAuthenticationConfiguration.Create, AddDigestAuthentication).
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace FlakeyBit.DigestAuthentication.Implementation
{
    /// <summary>
    /// Gives the hex MD5 of "username:realm:password" (HA1) for a user, or null for an unknown one.
    /// </summary>
    public interface IUsernameHashedSecretProvider
    {
        Task<string> GetA1Md5HashForUsernameAsync(string username, string realm);
    }

    public class DigestAuthenticationConfiguration
    {
        public string ServerNonceSecret { get; private set; }

        public string Realm { get; private set; }

        public int MaxNonceAgeSeconds { get; private set; }

        /// <summary>
        /// How far in the future a nonce's time may lie before it is refused.
        /// </summary>
        public int NonceClockSkewSeconds { get; private set; }

        /// <summary>
        /// This stub drops requireMutualAuthentication and keeps no such setting, unlike the
        /// package's configuration, which stores it for the handler to use.
        /// </summary>
        public static DigestAuthenticationConfiguration Create(string serverNonceSecret, string realm, int maxNonceAgeSeconds, bool requireMutualAuthentication, int nonceClockSkewSeconds)
        {
            return new DigestAuthenticationConfiguration
            {
                ServerNonceSecret = serverNonceSecret,
                Realm = realm,
                MaxNonceAgeSeconds = maxNonceAgeSeconds,
                NonceClockSkewSeconds = nonceClockSkewSeconds
            };
        }
    }
}

namespace FlakeyBit.DigestAuthentication.AspNetCore
{
    using FlakeyBit.DigestAuthentication.Implementation;

    public class DigestAuthenticationOptions : AuthenticationSchemeOptions
    {
        public DigestAuthenticationConfiguration Configuration { get; set; }
    }

    public class DigestAuthenticationHandler : AuthenticationHandler<DigestAuthenticationOptions>
    {
        public DigestAuthenticationHandler(IOptionsMonitor<DigestAuthenticationOptions> options, ILoggerFactory logger, UrlEncoder encoder)
            : base(options, logger, encoder)
        {
        }

        protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            string header = Request.Headers.Authorization;
            if (string.IsNullOrEmpty(header) || !header.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase))
                return AuthenticateResult.NoResult();

            var config = Options.Configuration;
            var values = ParseParameters(header["Digest ".Length..]);
            if (!values.TryGetValue("username", out var username) || !values.TryGetValue("nonce", out var nonce)
                || !values.TryGetValue("uri", out var uri) || !values.TryGetValue("response", out var response))
                return AuthenticateResult.Fail("Incomplete Digest credentials");

            if (!values.TryGetValue("realm", out var realm) || realm != config.Realm)
                return AuthenticateResult.Fail("Wrong realm");

            if (!IsNonceValid(nonce, config))
                return AuthenticateResult.Fail("Invalid or stale nonce");

            var provider = Context.RequestServices.GetRequiredService<IUsernameHashedSecretProvider>();
            string ha1 = await provider.GetA1Md5HashForUsernameAsync(username, realm);
            if (string.IsNullOrEmpty(ha1))
                return AuthenticateResult.Fail("Unknown user");

            values.TryGetValue("qop", out var qop);
            values.TryGetValue("nc", out var nc);
            values.TryGetValue("cnonce", out var cnonce);
            string expected = ComputeResponse(ha1.ToLowerInvariant(), nonce, nc, cnonce, qop, Md5($"{Request.Method}:{uri}"));
            if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(response.ToLowerInvariant())))
                return AuthenticateResult.Fail("Invalid Digest response");

            var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, username) }, Scheme.Name);
            return AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), Scheme.Name));
        }

        protected override Task HandleChallengeAsync(AuthenticationProperties properties)
        {
            var config = Options.Configuration;
            Response.StatusCode = StatusCodes.Status401Unauthorized;
            Response.Headers.WWWAuthenticate = $"Digest realm=\"{config.Realm}\", nonce=\"{CreateNonce(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), config)}\", qop=\"auth\", algorithm=MD5";
            return Task.CompletedTask;
        }

        private static string ComputeResponse(string ha1, string nonce, string nc, string cnonce, string qop, string ha2)
        {
            return string.IsNullOrEmpty(qop)
                ? Md5($"{ha1}:{nonce}:{ha2}")
                : Md5($"{ha1}:{nonce}:{nc}:{cnonce}:{qop}:{ha2}");
        }

        /// <summary>
        /// A nonce is "time:HMAC(secret, time)" in Base64, so the server needs to keep no state.
        /// </summary>
        private static string CreateNonce(long time, DigestAuthenticationConfiguration config)
        {
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(config.ServerNonceSecret));
            string signature = Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(time.ToString())));
            return Convert.ToBase64String(Encoding.ASCII.GetBytes($"{time}:{signature}"));
        }

        private static bool IsNonceValid(string nonce, DigestAuthenticationConfiguration config)
        {
            string text;
            try
            {
                text = Encoding.ASCII.GetString(Convert.FromBase64String(nonce));
            }
            catch (FormatException)
            {
                return false;
            }

            int idx = text.IndexOf(':');
            if (idx < 0 || !long.TryParse(text[..idx], out var time) || CreateNonce(time, config) != nonce)
                return false;

            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return now - time <= config.MaxNonceAgeSeconds && time - now <= config.NonceClockSkewSeconds;
        }

        private static Dictionary<string, string> ParseParameters(string text)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int i = 0;
            while (i < text.Length)
            {
                while (i < text.Length && (text[i] == ' ' || text[i] == ','))
                    i++;
                int eq = text.IndexOf('=', i);
                if (eq < 0)
                    break;
                string key = text[i..eq].Trim();
                i = eq + 1;
                string value;
                if (i < text.Length && text[i] == '"')
                {
                    int end = text.IndexOf('"', i + 1);
                    if (end < 0)
                        end = text.Length;
                    value = text[(i + 1)..end];
                    i = end + 1;
                }
                else
                {
                    int end = text.IndexOf(',', i);
                    if (end < 0)
                        end = text.Length;
                    value = text[i..end].Trim();
                    i = end;
                }
                result[key] = value;
            }
            return result;
        }

        private static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
    }

    public static class DigestAuthenticationExtensions
    {
        public static AuthenticationBuilder AddDigestAuthentication(this AuthenticationBuilder builder, DigestAuthenticationConfiguration configuration)
        {
            return builder.AddScheme<DigestAuthenticationOptions, DigestAuthenticationHandler>("Digest", options => options.Configuration = configuration);
        }
    }
}
