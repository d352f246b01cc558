/*
 * Runs the program either as a service-control tool or as the service itself. With exactly one
 * argument on a non-Unix platform, it maps install, uninstall, start or stop to an elevated sc.exe
 * command for the WindToolsService service. In every other case it builds a generic host that runs
 * as a Windows service and hosts Worker. Exceptions from either path are printed to the console
 * rather than rethrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using WindToolsService;

public class Program
{
    public static void Main(string[] args)
    {
        // A single argument on Windows never starts the host, even when the argument is not
        // recognised; on Unix, arguments always go to the host builder.
        if (args != null && args.Length == 1 && Environment.OSVersion.Platform != PlatformID.Unix)
        {
            try
            {
                var exeName = Path.Combine(AppContext.BaseDirectory, "WindToolsService.exe");

                switch (args[0])
                {
                    case "install":
                    // sc expects a space after "binPath=" and "start=", and the quotes keep a path
                    // with spaces intact.
                    RunProcessAsAdmin("sc",
                        $"create WindToolsService binPath= \"{exeName}\" start= auto");
                        break;

                    case "uninstall":
                        RunProcessAsAdmin("sc", "delete WindToolsService");
                        break;

                    case "start":
                        RunProcessAsAdmin("sc", "start WindToolsService");
                        break;

                    case "stop":
                        RunProcessAsAdmin("sc", "stop WindToolsService");
                        break;

                    default:
                        Console.WriteLine("Invalid Argument"); 
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception when creating windows service {0}", e);
            }
        }
        else
        {
            try
            {
                CreateHostBuilder(args).Build().Run();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception when running the host service {0}", e);
            }                
        }
    }

    private static IHostBuilder CreateHostBuilder(string[] args)
    {
        return Host.CreateDefaultBuilder(args)
            .UseWindowsService()
            .ConfigureServices((hostContext, services) =>
            {
                services.AddHostedService<Worker>();
            });
    }

    /// <summary>
    /// The "runas" verb needs UseShellExecute set to true to trigger elevation. It returns sc's
    /// exit code, or -1 if the process cannot start (for example, when the elevation prompt is
    /// declined). Callers ignore the result.
    /// </summary>
    private static int RunProcessAsAdmin(string exeName, string parameters)
    {
        try
        {
            var startInfo = new ProcessStartInfo
            {
                FileName = exeName,
                WorkingDirectory = AppContext.BaseDirectory,
                Arguments = parameters,
                Verb = "runas",
                ErrorDialog = true,
                UseShellExecute = true

            };

            var process = new Process
            {
                StartInfo = startInfo
            };

            process.Start();
            // Blocks until sc finishes, so Main exits only after the service command completes.
            process.WaitForExit();
            return process.ExitCode;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return -1;
        }
    }
}
