using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using FlakeyBit.DigestAuthentication.AspNetCore;
using FlakeyBit.DigestAuthentication.Implementation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.OpenApi.Models;
using WebService.Contracts.Configuration;
using WebService.Contracts.Results;
using WebService.Contracts.Services;
using WebService.Data;
using WebService.Extensions;
using WebService.Helpers;
using WebService.Services;
using ZNetCS.AspNetCore.Authentication.Basic;

namespace WebService
{
    /// <summary>
    /// Startup method for the service.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Constructor to create startup instance.
        /// </summary>
        /// <param name="configuration">Configurations.</param>
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
            // A missing WebServiceOptions section gives defaults rather than null, so AppOptions
            // is never null.
            AppOptions = Configuration.GetSection(nameof(WebServiceOptions)).Get<WebServiceOptions>() ?? new WebServiceOptions();
        }

        /// <summary>
        /// Configurations.
        /// </summary>
        public IConfiguration Configuration { get; }

        /// <summary>
        /// Service wide configurations.
        /// </summary>
        public WebServiceOptions AppOptions { get; }

        /// <summary>
        /// Add services to the container.
        /// </summary>
        public void ConfigureServices(IServiceCollection services)
        {
            // configuration objects to inject as singletons
            services.AddSingleton(Configuration.GetSection(nameof(SystemInformation)).Get<SystemInformation>());
            // ReSharper disable once RedundantTypeArgumentsOfMethod
            services.AddSingleton<WebServiceOptions>(AppOptions);

            // injects a service to handle database interactions
            services.AddTransient<IDatabaseService, DatabaseService>();

            // injects a service to handle interaction with the kiosk
            services.AddTransient<KioskService>();

            // injects a services that creates multiple instances of scoped services
            services.AddTransient(typeof(IScopedServiceFactory<>), typeof(ScopedServiceFactory<>));

            // ensures the media location exists
            Directory.CreateDirectory(AppOptions.MediaLocation);

            // enables controller pattern and 
            services.AddControllers()
                .AddJsonOptions(options =>
                {
                    // Request bodies may contain trailing commas and comments. Null properties are
                    // left out of responses.
                    options.JsonSerializerOptions.AllowTrailingCommas = true;
                    options.JsonSerializerOptions.ReadCommentHandling = JsonCommentHandling.Skip;
                    options.JsonSerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
                });

            // enables swagger document generation for this service interface
            services.AddSwaggerGen(options =>
            {
                options.SwaggerDoc("v1", new OpenApiInfo { Title = "JALBERIO Dock Controller", Version = "v1" });
                // The XML documentation file must be built with the assembly's name and sit beside
                // the executable.
                string xmlFile = $"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name}.xml";
                string xmlPath = Path.Combine(System.AppContext.BaseDirectory, xmlFile);
                options.IncludeXmlComments(xmlPath);
            });

            // database service - can use PostgreSql as well. SqLite is a file solution compatible with this service model.
            services.AddDbContext<AppDbContext>(options =>
            {
                // defines the database file location

                // uses sql lite
                string path = Path.Combine(AppOptions.MediaLocation, "_database.db");
                // The database follows MediaLocation, which is why that directory is created above
                // before any connection opens.
                options.UseSqlite($"Data Source={path}");
            }, ServiceLifetime.Scoped, ServiceLifetime.Scoped);

            // The scheme is chosen once from settings at startup, so changing HttpAuthMode needs a
            // restart. With None, no authentication handler is registered.
            if (AppOptions.HttpAuthMode is HttpAuthMode.Digest)
            {
                // injects support for digest authentication
                services.AddScoped<IUsernameHashedSecretProvider, HttpDigestProvider>();
                // The scheme name passed here becomes the default scheme used by
                // UseAuthentication. The nonce secret is generated randomly for each process start.
                services.AddAuthentication("Digest").AddDigestAuthentication(DigestAuthenticationConfiguration.Create(
                    System.Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)),
                    AppOptions.HttpRealm, 3600, false, 10));
            }
            else if (AppOptions.HttpAuthMode is HttpAuthMode.Basic)
            {
                // injects support for basic authentication
                services.AddTransient<AuthenticationEvents>();
                services.AddAuthentication("Basic")
                    .AddBasicAuthentication(options =>
                    {
                        options.Realm = AppOptions.HttpRealm;
                        // EventsType is resolved from the container, which is why
                        // AuthenticationEvents is registered just above.
                        options.EventsType = typeof(AuthenticationEvents);
                    });
            }
        }

        /// <summary>
        /// Configures the application.
        /// </summary>
        /// <param name="app">Application builder.</param>
        /// <param name="env">Environment information.</param>
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            // logs the request path from every request for trouble shooting
            if (Configuration.GetValue<bool>("LogAllRequests"))
            {
                // This is added before routing and authentication, so it also logs requests that
                // are later rejected.
                app.Use(async (context, next) =>
                {
                    ILogger<Startup> logger = context.RequestServices.GetRequiredService<ILogger<Startup>>();
                    logger.LogInformation($"{context.Request.Method} {context.Request.Path}");
                    await next.Invoke();
                });
            }

            // enables swagger documentation for the projects web service
            if (env.IsDevelopment())
            {
                // The exception page and Swagger UI are exposed only in the Development
                // environment.
                app.UseDeveloperExceptionPage();
                app.UseSwagger();
                app.UseSwaggerUI(options => options.SwaggerEndpoint("/swagger/v1/swagger.json", "JALBERIO Dock Controller v1"));
            }

            // routing support
            app.UseRouting();

            // enables basic authentication
            app.UseAuthentication();
            // Both calls must sit between UseRouting and UseEndpoints so authorization can read
            // endpoint metadata such as AllowAnonymous.
            app.UseAuthorization();

            // routes to controller actions
            app.UseEndpoints(endpoints =>
            {
                switch (AppOptions.HttpAuthMode)
                {
                    case HttpAuthMode.None:
                        // With no handler registered, anything marked [Authorize] could not
                        // succeed. AllowAnonymous on every controller makes authorization skip
                        // them.
                        endpoints.MapControllers().WithMetadata(new AllowAnonymousAttribute());
                        break;
                    default:
                        // Access then follows each controller's own authorization attributes
                        // against the configured scheme.
                        endpoints.MapControllers();
                        break;
                }
            });
        }
    }
}
