/*
 * Sets up the web host that Worker builds. ConfigureServices registers controllers, Swagger, JSON
 * and CORS options. It then builds the device-communication stack: logging, a J1939 client, a
 * platform socket factory, a Bluetooth adapter on Windows, and the app config chosen from
 * configuration. That stack goes to a WorkerFactory and a ControllerContainer, and their
 * controllers are registered as singletons. Shared state lives in static fields set by the
 * constructor and ConfigureServices, so helpers such as InitJ1939Client depend on the constructor
 * having stored the configuration first. Configure then builds the middleware pipeline and maps
 * each module's endpoints.
 */
using System;
using System.Reflection;
using Common.Logging;
using Common.Tools;
using Common.Tools.Background;
using PelsalixController.Communication;
using PelsalixController.Communication.BluetoothClassic;
using PelsalixController.Communication.BluetoothClassic.Windows;
using PelsalixController.Parameters;
using PelsalixController.Parameters.ApplicationConfig.AppConfigProvider;
using WindToolsService.Common;
using j1939PubSubClient;
using j1939PubSubClient.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Configuration;
using WindToolsWebService.Controllers;
using WindToolsWebService.Modules;
using ISerialPortFactory = PelsalixController.Communication.ISerialPortFactory;
using SerialPortFactory = PelsalixController.Communication.SerialPortFactory;

namespace WindToolsService
{
    public class Startup
    {
        /// <summary>
        /// This fixed string, not the assembly version, is what VersionInfo and the startup log
        /// report.
        /// </summary>
        private const string VERSION = "5.3.300.92";
        /// <summary>
        /// These fields are static, so they are shared by the instance methods and the static
        /// helpers; a second Startup instance would overwrite them.
        /// </summary>
        private static ILog _logger;
        private static ISocketFactory _socketFactory;
        private static IBluetoothClassicAdapter _bluetoothClassicAdapter;
        private static VersionInfo _versionInfo;
        private static ApplicationConfiguration _appConfig;
        private static IConfiguration _configuration;

        public Startup(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void ConfigureServices(IServiceCollection services)
        {
            services.AddSwaggerGen();
            services.AddControllers();
            services.AddEndpointsApiExplorer();
            services.Configure<JsonOptions>(options =>
            {
                options.SerializerOptions.PropertyNameCaseInsensitive = true;
                // A null naming policy keeps C# property names as written, instead of converting
                // them to camelCase.
                options.SerializerOptions.PropertyNamingPolicy = null;
                options.SerializerOptions.WriteIndented = true;
            });
            services.AddCors(options =>
            {
                options.AddDefaultPolicy(policy =>
                {
                    // Allowed origins come from the CorsOrigins array. If that section is missing,
                    // the empty array allows no cross-origin callers.
                    policy.WithOrigins(_configuration.GetSection("CorsOrigins").Get<string[]>() ?? []).AllowAnyMethod().AllowAnyHeader();
                });
            });

            var logProvider = new SerilogProvider();
            // _logger must be set before InitJ1939Client runs, because the message handler writes
            // to it.
            _logger = logProvider.GetLogger<Startup>();


            services.AddSingleton<ILogProvider>(logProvider);
            
            // The Title comes from the first AssemblyTitleAttribute; the [0] index throws if the
            // assembly has none.
            _versionInfo = new VersionInfo()
            {
                Title =
                    ((AssemblyTitleAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(
                        typeof(AssemblyTitleAttribute), false)[0]).Title,
                Version = VERSION
            };

            var osVersion = Environment.OSVersion;
            _logger.InfoFormat("WindTools Service Starting {0} {1} on {2}", _versionInfo.Version, _versionInfo.Title, osVersion.VersionString);

            var backgroundThreadPollFactory = new BackgroundThreadPollFactory();

            // The J1939 client connects and subscribes here, during service registration, before
            // the web host starts serving requests.
            var j1939Client = InitJ1939Client(logProvider, backgroundThreadPollFactory);

            // instantiate socket, serial port and bluetooth classic adapter
            if (osVersion.Platform == PlatformID.Unix)
            {
                // On Unix, only the socket factory is created, so _bluetoothClassicAdapter stays
                // null when it is passed to WorkerFactory.
                _socketFactory = new SocketFactory(PlatformSocketType.Unix);
            }
            else
            {
                _socketFactory = new SocketFactory(PlatformSocketType.Win32NT);
                _bluetoothClassicAdapter =
                    new PelsalixController.Communication.BluetoothClassic.Windows.BluetoothClassicAdapter();
            }

            // instantiate application config and worker factory
            var appConfigSelector =
                _configuration.GetSection("AppConfigFactorySelector").Get<AppConfigFactorySelector>();

            // The AppConfigFactorySelector section must exist, because Get returns null for a
            // missing section and its properties are read here.
            _appConfig = AppConfigFactory.GetAppConfigByConfigNameAndVersion(appConfigSelector.ConfigName,
                appConfigSelector.ConfigVersion, FilePaths.CONFIG_FILES_PATH, _logger);

            // The same BackgroundThreadPollFactory instance is shared with the J1939 client.
            var workerFactory = new WorkerFactory(logProvider, _socketFactory, j1939Client,
                new SerialPortFactory(), _bluetoothClassicAdapter, _appConfig, backgroundThreadPollFactory);

            services.AddSingleton<IWorkerFactory>(workerFactory);

            // create controllers
            var controllerContainer = new ControllerContainer(_versionInfo, workerFactory);
            RegisterControllers(services, controllerContainer);
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            app.UseHttpsRedirection();
            app.UseStaticFiles();
            // With no policy name, this applies the default policy defined in ConfigureServices.
            app.UseCors();
            app.UseRouting();
            app.UseEndpoints(endpoint =>
            {
                // Each extension maps one module's routes onto the same endpoint builder and
                // returns it, which allows the chain.
                endpoint
                    // Custom operations module end point
                    .UseBulkOperationsEndpoint()
                    // Pages module API end point
                    .UsePagesEndpoint()
                    // Configuration module API end point
                    .UseConfigurationEndpoint()
                    // Device Connection module API end point
                    .UseDeviceConnectionEndpoint()
                    // Log Listener module API end point
                    .UseLogListenerModule()
                    // File Operations module API end point
                    .UseFileOperationEndpoint()
                    // Parameter access module API end point
                    .UseParametersEndPoint()
                    // Reprogram module API end point
                    .UseReprogramEndPoint()
                    // Terminal Access module API end point
                    .UseTerminalAccessEndpoint()
                    ;
                // The Swagger document endpoint is mapped in every environment, while the UI and
                // the Swagger middleware below are added only in Development.
                endpoint.MapSwagger();
            });
            if (env.IsDevelopment())
            {
                app.UseSwaggerUI();
                app.UseSwagger();
            }
        }


        /// <summary>
        /// Logs each received J1939 message at trace level.
        /// </summary>
        private static void j1939Client_J1939MessageReceived(object sender, J1939Message e)
        {
            _logger.TraceFormat("Received Message {0}", e.ToString());
        }

        private static Ij1939Client InitJ1939Client(ILogProvider logProvider,
            BackgroundThreadPollFactory backgroundThreadPollFactory)
        {
            var client = new j1939Client(logProvider, backgroundThreadPollFactory, "WindTools", 30, 10);
            // Get returns null when the J1939ConnectionStrings section is missing, and both
            // properties are read on the next line.
            var connectionStrings = _configuration.GetSection("J1939ConnectionStrings").Get<J1939ConnectionStrings>();
            client.Connect(connectionStrings.TxConnection, connectionStrings.SubConnection);
            // Subscribes to the J1939 Address Claimed (0xEE00) and Proprietary A (0xEF00) PGNs.
            client.SubscribeToPGNs(new uint[] { 0xEE00, 0xEF00 });
            // The handler is attached after Connect and SubscribeToPGNs, so messages delivered
            // before this line are not logged.
            client.J1939MessageReceived += j1939Client_J1939MessageReceived;
            return client;
        }

        /// <summary>
        /// Registers each controller instance from the container under its interface.
        /// IParametersController is added twice with the same instance, so resolving it yields that
        /// instance either way.
        /// </summary>
        private static void RegisterControllers(IServiceCollection services, IControllerContainer controllerContainer)
        {
            services.AddSingleton<IPagesController>(controllerContainer.PagesController);
            services.AddSingleton<IBulkOperationsController>(controllerContainer.BulkOperationsController);
            services.AddSingleton<IParametersController>(controllerContainer.ParametersController);
            services.AddSingleton<IDeviceConnectionManagerController>(controllerContainer.DeviceController);
            services.AddSingleton<IConfigurationController>(controllerContainer.ConfigurationController);
            services.AddSingleton<ILogListenerController>(controllerContainer.LogListenerController);
            services.AddSingleton<IDeviceOperationsController>(controllerContainer.DeviceOperationsController);
            services.AddSingleton<IFileOperationsController>(controllerContainer.FileOperationsController);
            services.AddSingleton<IParametersController>(controllerContainer.ParametersController);
            services.AddSingleton<IReprogrammingController>(controllerContainer.ReprogrammingController);
            services.AddSingleton<ITerminalAccessController>(controllerContainer.TerminalAccessController);
        }
    }
}
