// Stand-in for the in-house framework (Tjt): one query parameter of the current address.
namespace Tjt.AspNetCore.WebAssembly.Location;

/// <summary>Reads and writes one query parameter of the current URL; writing replaces the history entry.</summary>
public class NavigationQueryProperty<T>
{
    private readonly INavigationState _navigation;
    private readonly string _name;

    public NavigationQueryProperty(INavigationState navigation, string name)
    {
        _navigation = navigation;
        _name       = name;
    }

    public T? Value
    {
        get => _navigation.CurrentUrl.QueryParams.FirstOrDefault(_name) is { } value ? (T)Convert.ChangeType(value, typeof(T)) : default;
        set
        {
            var url = _navigation.CurrentUrl;
            var old = url.ToString();
            if (value is null)
            {
                url.RemoveQueryParam(_name);
            }
            else
            {
                url.SetQueryParam(_name, value);
            }

            if (url.ToString() != old)
            {
                _navigation.NavigateTo(url, replace: true);
            }
        }
    }
}
