// Stand-in for the in-house framework (Tjt): hand-over of values persisted during prerendering.
namespace Tjt.AspNetCore.WebAssembly.States;

/// <summary>
/// A value persisted under a key is returned once, then forgotten; without one the factory runs, every time.
/// Nothing is persisted by prerendering here (there is none), only by <see cref="Persist{T}"/>.
/// </summary>
public interface IStateService
{
    Task<T> GetOrAddValue<T>(string key, Func<Task<T>> factory);

    void Persist<T>(string key, T value);
}

/// <summary>Keeps persisted values until they are taken.</summary>
public class StateService : IStateService
{
    private readonly Dictionary<string, object?> _persisted = new();

    public async Task<T> GetOrAddValue<T>(string key, Func<Task<T>> factory)
    {
        lock (_persisted)
        {
            if (_persisted.Remove(key, out var value))
            {
                return (T)value!;
            }
        }

        return await factory();
    }

    public void Persist<T>(string key, T value)
    {
        lock (_persisted)
        {
            _persisted[key] = value;
        }
    }
}
