/*
 * Contract for reading the current access token and for storing a new one.
 */
using System.Threading.Tasks;

namespace Peldevio.Gambling.Public.Themes.Basic;

public interface IHostAuthenticationStateProvider
{
    string AccessToken { get; }
    Task<string> GetAccessTokenAsync();
    Task SetTokenAsync(string token);
}
