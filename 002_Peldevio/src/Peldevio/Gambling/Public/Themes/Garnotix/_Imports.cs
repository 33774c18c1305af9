using Microsoft.AspNetCore.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix;

/// <summary>
/// Empty component type holding the namespace for the imports file.
/// </summary>
public class _Imports : ComponentBase
{
}
