/*
 * Builds Kestrel listeners from the HttpServer:Endpoints configuration section, binding each child
 * section to an EndpointConfiguration. HTTPS endpoints are applied first. Each one needs a
 * certificate, which is taken from a certificate store, loaded from a file with a password, or
 * generated self-signed when the options allow it. An HTTPS endpoint with no certificate is
 * skipped. If at least one HTTPS endpoint was bound and DisableHttpEndpoints is set, no HTTP
 * endpoint is bound. Configuration, environment, options and logger are resolved from
 * ApplicationServices, so they must be registered there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Numerics;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SharedUtils;
using WebService.Contracts.Configuration;
using WebService.Contracts.Enums;
using WebService.Helpers;

namespace WebService.Extensions
{
	public static class KestrelServerOptionsExtensions
	{
		public static void ConfigureEndpoints (this KestrelServerOptions options)
		{
			var configuration = options.ApplicationServices.GetRequiredService<IConfiguration>();
			var environment = options.ApplicationServices.GetRequiredService<IWebHostEnvironment>();
			var webOptions = options.ApplicationServices.GetRequiredService<WebServiceOptions>();
			var logger = options.ApplicationServices.GetRequiredService<ILogger<Startup>>();

			// Keys are the section names, so they are unique; only the values are used afterwards.
			var endpoints = configuration.GetSection("HttpServer:Endpoints").GetChildren()
				.ToDictionary
				(
					section => section.Key,
					section =>
					{
						var obj = new EndpointConfiguration();
						section.Bind (obj);
						return obj;
					}
				);

			var secureEndpoints = endpoints
				.Where (x => IsSecure (x.Value))
				.ToList();
			
			var insecureEndpoints = endpoints
				.Where (x => !IsSecure (x.Value))
				.ToList();

			// First, attach the secure endpoints
			bool httpsEndpointExists = false;
			foreach (var config in secureEndpoints)
			{
				// The call sits left of ||, so every secure endpoint is applied even after one
				// succeeds; swapping the operands would short-circuit and skip the rest.
				httpsEndpointExists = ApplyEndpoint (config.Value, options, environment, webOptions, logger) || httpsEndpointExists;
			}

			// When no HTTPS endpoint could be bound, HTTP endpoints are still attached even if
			// DisableHttpEndpoints is set.
			if (httpsEndpointExists && webOptions.DisableHttpEndpoints)
			{
				if (insecureEndpoints.Count > 0)
					logger.LogInformation (EventIds.CertificateInfo, "Disabling all HTTP endpoints after an HTTPS endpoint could be configured");
				return;
			}

			// Second, if the requirement isn't enabled to disable HTTP endpoints for HTTPS endpoints, attach the others
			foreach (var config in insecureEndpoints)
			{
				ApplyEndpoint (config.Value, options, environment, webOptions, logger);
			}
		}

		private static bool ApplyEndpoint (EndpointConfiguration config, KestrelServerOptions options, IWebHostEnvironment environment, WebServiceOptions webOptions, ILogger logger)
		{
			bool isSecure = IsSecure(config);
			// A missing port defaults by scheme: https gives 443, anything else gives 80.
			int port = config.Port ?? (isSecure ? 443 : 80);

			X509Certificate2 certificate = null;
			if (isSecure)
			{
				certificate = LoadCertificate (config, environment, logger);
				if (certificate == null)
				{
					logger.LogTrace (EventIds.CertificateInfo, "No valid certificate was found for host '{host}'", config.Host);
					certificate = GenerateCertificate (config, webOptions, logger);
				}

				if (certificate == null)
				{
					logger.LogWarning (EventIds.CertificateIssue, "Cannot load certificate for endpoint {scheme}://{host}:{port}; skipping endpoint", config.Scheme, config.Host, port);
					return false;
				}
			}

			var ipAddresses = new List<IPAddress>();
			// 'localhost' binds both loopback addresses and a literal IP binds only itself. Any
			// other host name is not resolved and binds IPv6Any.
			if (config.Host == "localhost")
			{
				ipAddresses.Add (IPAddress.IPv6Loopback);
				ipAddresses.Add (IPAddress.Loopback);
			}
			else if (IPAddress.TryParse (config.Host, out var ip))
			{
				ipAddresses.Add (ip);
			}
			else
			{
				ipAddresses.Add (IPAddress.IPv6Any);
			}

			foreach (var ipAddress in ipAddresses)
			{
				// Every address of this endpoint shares the same certificate instance.
				options.Listen (ipAddress, port, listenOptions =>
				{
					if (isSecure)
						listenOptions.UseHttps (certificate);
				});
			}

			return true;
		}

		private static X509Certificate2 LoadCertificate (EndpointConfiguration config, IWebHostEnvironment environment, ILogger logger)
		{
			// Store settings win over file settings when both are present; with neither, the null
			// result makes the caller try generation.
			if (config.StoreName != null && config.StoreLocation != null)
			{
				// Enum.Parse is case-sensitive here and throws on an unknown location name.
				var location = Enum.Parse<StoreLocation>(config.StoreLocation);

				using (var store = new X509Store(config.StoreName, location))
				{
					store.Open(OpenFlags.ReadOnly);
					// Matching is by subject name against the host with validOnly false, so
					// expiry, private key and usages are checked by HttpsUtils.IsValid below.
					var certCollection = store.Certificates.Find (X509FindType.FindBySubjectName, config.Host, false);

					logger.LogTrace (EventIds.CertificateInfo, "Found {count} certificates in store for host '{host}'", certCollection.Count, config.Host);

					var validCerts = new List<(DateTime, X509Certificate2)>();
					foreach (var cert in certCollection)
					{
						if (HttpsUtils.IsValid (cert, out var expirationDate, logger))
							validCerts.Add ((expirationDate, cert));
					}

					// Picks the certificate that expires last; with no valid ones, FirstOrDefault
					// yields a default tuple whose Item2 is null.
					var latestCert = validCerts.OrderByDescending(x => x.Item1).FirstOrDefault().Item2;
					return latestCert;
				}
			}
			else if (config.FilePath != null && config.Password != null)
			{
				return new X509Certificate2(config.FilePath, config.Password);
			}
			else
			{
				return null;
			}
		}

		private static X509Certificate2 GenerateCertificate (EndpointConfiguration config, WebServiceOptions options, ILogger logger)
		{
			// Without the Automatic flag nothing is created, and the caller skips the endpoint.
			if (!options.CertificateGenerationMode.HasFlag (CertificateGenerationMode.Automatic))
				return null;

			var cert = HttpsUtils.GenerateSelfSignedCertificate (config.Host, "JALBERIO Dock Controller", options.CertificateMonthLifespan);

			logger.LogInformation (EventIds.CertificateInfo, "A self-signed certificate was automatically generated. The thumbprint is: {fingerprint}", cert.Thumbprint);

			// SaveMy and SaveRoot are independent flags, and both need store settings. SaveMy adds
			// to the configured store name, and SaveRoot adds to the Root store at the same
			// location.
			if (config.StoreName != null && config.StoreLocation != null && options.CertificateGenerationMode.HasFlag (CertificateGenerationMode.SaveMy))
			{
				var location = Enum.Parse<StoreLocation>(config.StoreLocation);

				using (var store = new X509Store(config.StoreName, location))
				{
					store.Open(OpenFlags.ReadWrite);
					store.Add(cert);
					logger.LogInformation (EventIds.CertificateInfo, "The self-signed certificate was added to the {location}/{store} store", config.StoreLocation, config.StoreName);
				}
			}

			if (config.StoreName != null && config.StoreLocation != null && options.CertificateGenerationMode.HasFlag (CertificateGenerationMode.SaveRoot))
			{
				var location = Enum.Parse<StoreLocation>(config.StoreLocation);

				using (var store = new X509Store(StoreName.Root, location))
				{
					store.Open(OpenFlags.ReadWrite);
					store.Add(cert);
					logger.LogInformation (EventIds.CertificateInfo, "The self-signed certificate was added to the {location}/{store} store", config.StoreLocation, StoreName.Root);
				}
			}

			return cert;
		}

		private static bool IsSecure (EndpointConfiguration config)
		{
			// The comparison ignores case, so 'HTTPS' counts; a null scheme is treated as
			// insecure.
			return string.Equals(config.Scheme, "https", StringComparison.OrdinalIgnoreCase);
		}
	}
}
