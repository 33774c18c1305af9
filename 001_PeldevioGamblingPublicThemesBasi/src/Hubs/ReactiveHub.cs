/*
 * Opens and closes a real-time connection to the server configured under "Hubs". The constructor
 * resolves the hub address, making a relative one absolute against the app's navigation state. It
 * then builds the connection with a callback that supplies the access token. Start and Stop
 * delegate to that connection and log any exception instead of rethrowing it, so a failed connect
 * or disconnect does not propagate to the caller.
 */
using System;
using System.Threading.Tasks;
using Flurl;

using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Public.Themes.Basic.Hubs;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Http.Client;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.AspNetCore.WebAssembly.RealTimeNotifier;

namespace Peldevio.Gambling.Public.Themes.Basic.Hubs
{
    public class ReactiveHub: IReactiveHub
    {
        #region Private Member

        private readonly ILogger<ReactiveHub> _logger;
        private readonly IHostAuthenticationStateProvider _accessTokenProvider;
        private readonly IConnectionManager _connectionProvider;
        #endregion

        #region Ctors

        public ReactiveHub(ILoggerFactory loggerFactory,
            IConnectionManagerFactory connectionFactory,
            INavigationState navigation,
            IHostAuthenticationStateProvider accessTokenProvider,
            IServerUrlProvider serverUrlProvider)
        {
            _logger = loggerFactory.CreateLogger<ReactiveHub>();
            _accessTokenProvider = accessTokenProvider;
            // BaseUrl may be relative, such as "/hubs"; in that case the next step resolves it
            // against the app's current location.
            Url hubUrl = new Url(serverUrlProvider.GetConfiguration("Hubs").BaseUrl);
            if (hubUrl.IsRelative)
            {
                hubUrl = navigation.ToAbsoluteUri(hubUrl);
            }
            
            // The token method is passed as a delegate rather than called here, so the connection
            // can ask for a token when it needs one instead of receiving a fixed value at
            // construction.
            _connectionProvider = connectionFactory.Build(hubUrl.ToString(), GetAccessTokenFromAccessTokenProviderOrNullAsync);
        }

        #endregion
       
        public async Task Start()
        {
            try
            {
                await _connectionProvider.Connect();
            }
            catch (Exception e)
            {
                _logger.LogingException(e);
            }
        }

        public async Task Stop()
        {
            try
            {
                await _connectionProvider.Disconnect();
            }
            catch (Exception e)
            {
                _logger.LogingException(e);
            }
        }

        #region Private Methods
        private async Task<string> GetAccessTokenFromAccessTokenProviderOrNullAsync()
        {
            // The injected provider must be the concrete HostAuthenticationStateProvider; any
            // other implementation makes this cast throw InvalidCastException.
            return await ((HostAuthenticationStateProvider)_accessTokenProvider).GetAccessTokenAsync();
        }


        #endregion
    }
}
