/*
 * Lists the items of the toolbar named Main as li entries in a navbar list. The items are loaded
 * on initialisation and again after each authentication change. Each item becomes a
 * RenderFragment: ready-made fragments are kept as they are, and component types are wrapped in a
 * fragment that renders them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using System.Collections.Generic;
using System.Threading.Tasks;

using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Toolbars;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public class NavToolbar: BaseTemplateView
{
    [Inject]
    private IToolbarManager ToolbarManager { get; set; } = null!;

    private List<RenderFragment> ToolbarItemRenders { get; set; } = new List<RenderFragment>();

    protected override async Task OnInitializedAsync()
    {
        await GetToolbarItemRendersAsync();
    }

    private async Task GetToolbarItemRendersAsync()
    {
        var toolbar = await ToolbarManager.GetAsync("Main");

        // Clearing first means that a reload after sign-in or sign-out replaces the items instead
        // of adding to them.
        ToolbarItemRenders.Clear();
        foreach (var item in toolbar.Items)
        {
            if (item.Component.IsT0)
            {
                ToolbarItemRenders.Add(item.Component.AsT0);
            }
            else
            {
                ToolbarItemRenders.Add((builder) =>
                                       {
                                           // Each item is its own fragment, so the same sequence
                                           // number serves every item and every render.
                                           builder.OpenComponent(0, item.Component.AsT1);
                                           builder.CloseComponent();
                                       });
            }
        }
    }

    protected override async Task AuthenticationChanged()
    {
        await GetToolbarItemRendersAsync();
        // InvokeAsync queues StateHasChanged on the component's dispatcher, so the refreshed list
        // gets drawn.
        await InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "ul");
        __builder.AddAttribute(1, "class", "navbar-nav mt-auto");
        foreach (var render in ToolbarItemRenders)
        {
            // The li and its content use fixed sequence numbers inside the loop and no keys, so
            // items are matched by position between renders.
            __builder.OpenElement(2, "li");
            __builder.AddContent(3, render);
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
