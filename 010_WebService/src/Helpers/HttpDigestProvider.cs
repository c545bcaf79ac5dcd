/*
 * Hands the stored A1 hash to the Digest authentication library for one user. AuthenticationEvents
 * recomputes the same hash for Basic logins, so both modes share one configured secret.
 */
using System;
using System.Threading.Tasks;
using FlakeyBit.DigestAuthentication.Implementation;
using WebService.Contracts.Configuration;

namespace WebService.Helpers
{
	/// <summary>
	/// Digest secret of the single "admin" user: HttpChecksum, the MD5 of
	/// "admin:&lt;realm&gt;:&lt;password&gt;".
	/// </summary>
	public class HttpDigestProvider : IUsernameHashedSecretProvider
	{
		/// <summary>
		/// Shared with AuthenticationEvents, which also accepts only this user name.
		/// </summary>
		public const string UserName = "admin";

		private readonly WebServiceOptions _options;

		public HttpDigestProvider(WebServiceOptions options)
		{
			_options = options;
		}

		public Task<string> GetA1Md5HashForUsernameAsync(string username, string realm)
		{
			// Any other user name or realm gets null instead of a hash.
			if (username != UserName || realm != _options.HttpRealm)
				return Task.FromResult<string>(null);

			return Task.FromResult(_options.HttpChecksum);
		}
	}
}
