/*
 * Hooks into the Basic authentication middleware. It recomputes the Digest A1 hash from the Basic
 * user name and password and, only when that hash matches the configured checksum, attaches a
 * principal to the context.
 */
using System;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using WebService.Contracts.Configuration;
using ZNetCS.AspNetCore.Authentication.Basic;

namespace WebService.Helpers
{
	/// <summary>
	/// Basic authentication of the single "admin" user, checked against HttpChecksum (the MD5 of
	/// "admin:&lt;realm&gt;:&lt;password&gt;"), the same secret the Digest mode uses.
	/// </summary>
	public class AuthenticationEvents : BasicAuthenticationEvents
	{
		private readonly WebServiceOptions _options;

		public AuthenticationEvents(WebServiceOptions options)
		{
			_options = options;
		}

		public override Task ValidatePrincipalAsync(ValidatePrincipalContext context)
		{
			// A wrong user name or an empty configured checksum returns at once and sets no
			// principal.
			if (context.UserName != HttpDigestProvider.UserName || string.IsNullOrEmpty(_options.HttpChecksum))
				return Task.CompletedTask;

			// ToHexString yields upper-case hex, so the case-insensitive compare below also
			// accepts a checksum configured in lower case.
			var hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes($"{context.UserName}:{_options.HttpRealm}:{context.Password}")));
			if (string.Equals(hash, _options.HttpChecksum, StringComparison.OrdinalIgnoreCase))
			{
				// Giving the identity the scheme name as its authentication type makes
				// IsAuthenticated true.
				var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, context.UserName) }, context.Scheme.Name);
				context.Principal = new ClaimsPrincipal(identity);
			}

			return Task.CompletedTask;
		}
	}
}
