/*
 * Runs the ASP.NET Core web server as a hosted background service. The constructor builds a
 * Kestrel host on localhost port 3579 using Startup, and ExecuteAsync runs it until the generic
 * host's stopping token is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using WindToolsService.Common;

namespace WindToolsService
{
    public class Worker : BackgroundService
    {
        private readonly IWebHost _webHost;

        public Worker()
        {
            // Build invokes Startup.ConfigureServices, so the J1939 connection and device setup
            // happen when Worker is constructed.
            _webHost = new WebHostBuilder()
                .ConfigureAppConfiguration((hostingContext, config) =>
                {
                    // appsettings.json is optional and reloads when the file changes.
                    config.AddJsonFile("appsettings.json", true, true);
                })
                .UseUrls("http://localhost:3579")
                .UseKestrel()
                .UseStartup<Startup>()
                .Build();
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            await _webHost.RunAsync(stoppingToken);
        }
    }
}
