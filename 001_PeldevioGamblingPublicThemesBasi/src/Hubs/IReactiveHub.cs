/*
 * Contract for a hub that can be explicitly started and stopped.
 */
using System.Threading.Tasks;

namespace Peldevio.Gambling.Public.Themes.Basic.Hubs;

public interface IReactiveHub
{
    Task Start();
    
    Task Stop();
}
