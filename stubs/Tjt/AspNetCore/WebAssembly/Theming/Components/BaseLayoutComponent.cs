// Stand-in for the in-house framework (Tjt): the base of the application's layout.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Tjt.AspNetCore.Components;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>A layout (the router passes the page as <see cref="Body"/>) with the framework's services at hand.</summary>
public abstract class BaseLayoutComponent : BaseComponent
{
    [Parameter]
    public RenderFragment? Body { get; set; }

    [Inject]
    protected AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;
}
