/*
 * Creates self-signed server certificates and checks whether an existing certificate can serve
 * HTTPS. IsValid requires that the certificate is not expired and holds a private key. It also
 * requires digital signature and Server Authentication, but only when the matching extensions are
 * present. KestrelServerOptionsExtensions uses IsValid to filter store certificates and calls
 * GenerateSelfSignedCertificate as a fallback.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging;

namespace WebService.Helpers
{
	public static class HttpsUtils
	{
		public static X509Certificate2 GenerateSelfSignedCertificate (string subject, string friendlyName, int monthLifespan = 12)
		{
			using (RSA rsa = RSA.Create(2048))
			{
				// A 2048-bit RSA key signs with SHA-256 and PKCS#1 padding; the subject is used
				// unescaped as the common name.
				CertificateRequest request = new CertificateRequest("cn=" + subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

				request.CertificateExtensions.Add(
					   new X509KeyUsageExtension(X509KeyUsageFlags.DataEncipherment | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DigitalSignature, false));

				request.CertificateExtensions.Add(
					   new X509EnhancedKeyUsageExtension(
						  new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
				
				// Subject alternative names always include both loopback addresses and the machine
				// name. The subject is added as an IP entry if it parses as an address, otherwise
				// as a DNS name.
				var sanBuilder = new SubjectAlternativeNameBuilder();
				sanBuilder.AddIpAddress(IPAddress.Loopback);
				sanBuilder.AddIpAddress(IPAddress.IPv6Loopback);
				sanBuilder.AddDnsName(Environment.MachineName);

				if (IPAddress.TryParse (subject, out var sanIp))
					sanBuilder.AddIpAddress(sanIp);
				else
					sanBuilder.AddDnsName(subject);

				request.CertificateExtensions.Add(sanBuilder.Build (false));

				var now = DateTimeOffset.Now;
				// Validity runs from now for monthLifespan months; for example, 12 gives a
				// one-year certificate.
				var certificate = request.CreateSelfSigned(now, now.AddMonths(monthLifespan));

				// FriendlyName can only be set on Windows
				if (OperatingSystem.IsWindows ())
					certificate.FriendlyName = friendlyName;
				// Exporting to PFX and importing again returns a certificate whose private key
				// sits in the machine key set, persisted and exportable.
				var data = certificate.Export(X509ContentType.Pfx, "tmp");
				certificate = new X509Certificate2(data, "tmp", X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

				return certificate;
			}
		}

		public static bool IsValid (X509Certificate2 certificate, out DateTime expirationDate, ILogger logger = null)
		{
			string name = string.IsNullOrWhiteSpace(certificate.FriendlyName)
				? certificate.Thumbprint
				: $"'{certificate.FriendlyName}' ({certificate.Thumbprint})";

			// The expiration string is local time in the current culture, parsed back the same way
			// and compared with DateTime.Now.
			string expirationDateStr = certificate.GetExpirationDateString();

			if (!DateTime.TryParse (expirationDateStr, out expirationDate))
			{
				logger?.LogTrace (EventIds.CertificateInfo, "Could not parse the expiration date for certificate {name}", name);
				return false;
			}

			if (expirationDate < DateTime.Now)
			{
				logger?.LogTrace (EventIds.CertificateInfo, "Certificate {name} has expired", name);
				return false;
			}

			if (!certificate.HasPrivateKey)
			{
				logger?.LogTrace (EventIds.CertificateInfo, "Certificate {name} does not contain a private key", name);
				return false;
			}

			// Key Usage and Enhanced Key Usage are checked only if present, so a certificate
			// lacking either extension can still pass.
			var extEnumerator = certificate.Extensions.GetEnumerator();
			while (extEnumerator.MoveNext())
			{
				var extension = extEnumerator.Current;

				if (extension.Oid.FriendlyName == "Key Usage")
				{
					var keyUsageExtension = (X509KeyUsageExtension)extension;
					if (keyUsageExtension.KeyUsages.HasFlag (X509KeyUsageFlags.DigitalSignature))
						logger?.LogTrace (EventIds.CertificateInfo, "Certificate {name} has the expected Key Usage of DigitalSignature", name);
					else
						return false;
				}
				else if (extension.Oid.FriendlyName == "Enhanced Key Usage")
				{
					var enhancedKeyUsageExtension = (X509EnhancedKeyUsageExtension) extension;
					if (ContainsFriendlyName (enhancedKeyUsageExtension.EnhancedKeyUsages, "Server Authentication"))
						logger?.LogTrace (EventIds.CertificateInfo, "Certificate {name} has the expected Enhanced Key Usage of 'Server Authentication'", name);
					else
						return false;
				}
			}

			logger?.LogTrace (EventIds.CertificateInfo, "Certificate {name} is valid", name);
			return true;
		}

		private static bool ContainsFriendlyName (OidCollection collection, string friendlyName)
		{
			var enumerator = collection.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var item = enumerator.Current;
				if (item.FriendlyName == friendlyName)
					return true;
			}

			return false;
		}
	}
}
