// Stand-in for the dock controller service (010_WebService) while that program is not in this branch:
// HTTPS on 127.0.0.1 with Digest authentication of its "admin" user (realm "Dock Controller"), as 006 calls it.
// It serves the encoders that a test sets and keeps every POST that it is sent.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace BodyWornCamera.Web.Tests
{
    public sealed class DockController : IDisposable
    {
        private const string Realm = "Dock Controller";
        private readonly string nonce = Guid.NewGuid().ToString("N");
        private readonly WebApplication app;

        public readonly string Password = Guid.NewGuid().ToString("N");
        public readonly string Address = "127.0.0.1:" + WebProgram.FreePort();
        public volatile string Encoders = "{\"encoders\":[]}";
        public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();

        public DockController()
        {
            using var rsa = RSA.Create();
            var certificate = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPEndPoint.Parse(Address), listen => listen.UseHttps(X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null))));
            app = builder.Build();
            app.Use(async (context, next) =>
            {
                if (!Authorized(context.Request))
                {
                    context.Response.StatusCode = 401;
                    context.Response.Headers.WWWAuthenticate = $"Digest realm=\"{Realm}\", nonce=\"{nonce}\", qop=\"auth\"";
                    return;
                }
                await next();
            });
            app.MapGet("/api/dock_controller/v1/encoders", () => Encoders);
            app.MapGet("/api/dock_controller/v1/encoder_config", () => Results.NoContent());
            app.MapPost("/api/dock_controller/v1/{action}", async (HttpRequest request, string action) =>
            {
                Received.Enqueue(action + request.QueryString + " " + await new StreamReader(request.Body).ReadToEndAsync());
                return Results.Ok();
            });
            app.StartAsync().Wait();
        }

        private static string MD5Hex(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));

        private bool Authorized(HttpRequest request)
        {
            string header = request.Headers.Authorization;
            if (header == null || !header.StartsWith("Digest "))
            {
                return false;
            }
            var fields = Regex.Matches(header, "(\\w+)=\"?([^\",]*)\"?").ToDictionary(x => x.Groups[1].Value, x => x.Groups[2].Value);
            var expected = MD5Hex(string.Join(":", MD5Hex("admin:" + Realm + ":" + Password), nonce, fields["nc"], fields["cnonce"], fields["qop"], MD5Hex(request.Method + ":" + fields["uri"])));
            return fields["username"] == "admin" && fields["response"] == expected;
        }

        public void Dispose()
        {
            app.StopAsync().Wait();
        }
    }
}
