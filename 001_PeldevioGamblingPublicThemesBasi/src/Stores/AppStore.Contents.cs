using Microsoft.Extensions.Logging;

using Peldevio.Gambling.Cms.Models;

using Tjt.AspNetCore.WebAssembly.Http.Client;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.AspNetCore.WebAssembly.States;
using Tjt.Caching;

namespace Peldevio.Gambling.Public.Themes.Basic.Stores
{
    public partial class AppStore
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppStore"/> class that logs failed loads.
        /// </summary>
        public AppStore(IHttpClientProxy http, IStateService stateService, INavigationState navigation, ICacheManager cacheManager, ILogger<AppStore> logger)
            : this(http, stateService, navigation, cacheManager)
        {
            Logger = logger;
        }

        /// <summary>
        /// Gets the logger of failed loads.
        /// </summary>
        protected ILogger Logger { get; } = Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;

        /// <inheritdoc />
        public T GetContent<T>(string type) where T : GenericContentDto
        => _contents.GetValueOrDefault(type) as T;
    }
}
