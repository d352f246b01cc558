/*
 * Maps HTTP routes onto controller methods with minimal APIs. Each extension resolves its
 * controller once from the application's root service provider while the routes are mapped, and
 * the bound method serves every request, so all requests share those instances. Each extension
 * returns the builder so that calls can be chained.
 */
using WindToolsWebService.Controllers;

namespace WindToolsWebService.Modules;

public static class EndpointModules
{
    public static IEndpointRouteBuilder UseBulkOperationsEndpoint(this IEndpointRouteBuilder endpoint)
    {
        endpoint.MapPost("/bulkoperations", Controller<IBulkOperationsController>(endpoint).SetParameters);
        endpoint.MapPost("/operations/reset", Controller<IDeviceOperationsController>(endpoint).Reset);
        return endpoint;
    }

    public static IEndpointRouteBuilder UsePagesEndpoint(this IEndpointRouteBuilder endpoint)
    {
        endpoint.MapGet("/pages/{page}", Controller<IPagesController>(endpoint).GetPage);
        return endpoint;
    }

    public static IEndpointRouteBuilder UseConfigurationEndpoint(this IEndpointRouteBuilder endpoint)
    {
        endpoint.MapGet("/configuration", Controller<IConfigurationController>(endpoint).GetConfiguration);
        return endpoint;
    }

    public static IEndpointRouteBuilder UseDeviceConnectionEndpoint(this IEndpointRouteBuilder endpoint)
    {
        var device = Controller<IDeviceConnectionManagerController>(endpoint);
        endpoint.MapPost("/device", device.Connect);
        endpoint.MapDelete("/device", device.Disconnect);
        return endpoint;
    }

    public static IEndpointRouteBuilder UseLogListenerModule(this IEndpointRouteBuilder endpoint)
    {
        endpoint.MapGet("/logs", Controller<ILogListenerController>(endpoint).GetLog);
        return endpoint;
    }

    public static IEndpointRouteBuilder UseFileOperationEndpoint(this IEndpointRouteBuilder endpoint)
    {
        var files = Controller<IFileOperationsController>(endpoint);
        endpoint.MapGet("/files/{name}", files.Read);
        endpoint.MapPut("/files/{name}", files.Write);
        return endpoint;
    }

    public static IEndpointRouteBuilder UseParametersEndPoint(this IEndpointRouteBuilder endpoint)
    {
        var parameters = Controller<IParametersController>(endpoint);
        // {name} binds by matching name to the method's name parameter; on PUT, value comes from
        // the query string.
        endpoint.MapGet("/parameters/{name}", parameters.Get);
        endpoint.MapPut("/parameters/{name}", parameters.Set);
        return endpoint;
    }

    public static IEndpointRouteBuilder UseReprogramEndPoint(this IEndpointRouteBuilder endpoint)
    {
        endpoint.MapPost("/reprogram", Controller<IReprogrammingController>(endpoint).Reprogram);
        return endpoint;
    }

    public static IEndpointRouteBuilder UseTerminalAccessEndpoint(this IEndpointRouteBuilder endpoint)
    {
        endpoint.MapPost("/terminal", Controller<ITerminalAccessController>(endpoint).Execute);
        return endpoint;
    }

    /// <summary>
    /// GetRequiredService throws if T is not registered, so a missing registration fails when the
    /// routes are mapped rather than on a request.
    /// </summary>
    private static T Controller<T>(IEndpointRouteBuilder endpoint) => endpoint.ServiceProvider.GetRequiredService<T>();
}
