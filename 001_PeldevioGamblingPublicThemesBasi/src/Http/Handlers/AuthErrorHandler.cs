/*
 * Runs as one step in a pipeline over Flurl HTTP calls. A 404 response is turned into a handled
 * FlurlHttpException that wraps a NotFoundException carrying the request URL, and the call is
 * returned without passing it on. Every other call goes to the next handler unchanged.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.Extensions.Logging;
using Tjt.AspNetCore.Components.ExceptionHandling;
using Tjt.AspNetCore.WebAssembly.Authorization;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.ExceptionHandling;
using Tjt.Pipelines;

namespace Peldevio.Gambling.Public.Themes.Basic.Http.Handlers;

public class AuthErrorHandler : IPipelineHandler<FlurlCall>
{
    private readonly IUserExceptionInformer _userExceptionInformer;
    private readonly ITokenProvider _tokenProvider;
    private readonly INavigationState _navigationState;

    public AuthErrorHandler(ILoggerFactory loggerFactory, IUserExceptionInformer userExceptionInformer, ITokenProvider tokenProvider, INavigationState navigationState)
    {
        Logger = loggerFactory.CreateLogger<AuthErrorHandler>();
        _userExceptionInformer = userExceptionInformer;
        _tokenProvider = tokenProvider;
        _navigationState = navigationState;
    }

    protected ILogger<AuthErrorHandler> Logger { get; }

    public async Task<FlurlCall> HandleAsync(FlurlCall call, Func<FlurlCall, Task<FlurlCall>> next)
    {
        // The null-conditional allows for calls that have no response message; such calls fall
        // through to next.
        if (call.HttpResponseMessage?.StatusCode == HttpStatusCode.NotFound)
        {
            // Setting ExceptionHandled together with Exception attaches the not-found error to the
            // call itself, so later code can inspect it.
            call.ExceptionHandled = true;
            call.Exception = new FlurlHttpException(call, new NotFoundException()
            {
                Url = call.Request.Url,
            });
            
            // Returning here skips next, so later pipeline handlers never see a 404.
            return call;
        }

        return await next(call);
    }
}
