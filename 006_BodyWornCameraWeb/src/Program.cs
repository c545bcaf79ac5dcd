/*
 * Builds a generic host that runs as a Windows service named BodyWornCamera and hosts
 * WindowsBackgroundService, then blocks until the host shuts down.
 */
using BodyWornCamera.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace BodyWornCamera.Web
{
    public class Program
    {
        public static void Main(string[] args)
        {
            IHost host = Host.CreateDefaultBuilder(args)
            .UseWindowsService(options => {
                options.ServiceName = "BodyWornCamera";

            })
            .ConfigureServices(services => {
                services.AddHostedService<WindowsBackgroundService>();
            }).Build();

            // Wait keeps the synchronous Main running until shutdown.
            host.RunAsync().Wait();
        }
    }
}
