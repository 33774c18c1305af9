/*
 * Shows one game in a full-screen dialog titled with the game's name. The content asks the
 * component mapper for a component type registered for the game's gateway. If a type is found, it
 * is rendered through `DynamicComponent` with the `Parameters` dictionary; otherwise the built-in
 * `GameView` gets the same six values. Both paths use `GameView` property names as keys, so a
 * mapped component has to declare parameters with those names.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;

public class GameModal : ModalView
{
    [Inject] private IComponentMapper ComponentMapper { get; set; }
    
    [Parameter] public GameListInfo Game { get; set; }
    [Parameter] public bool FunMode { get; set; }
    [Parameter] public GamingGatewayType GatewayType { get; set; }

    /// <summary>
    /// A new dictionary is built on every read, so it always reflects the current `Game`, `FunMode`
    /// and `GatewayType` at render time.
    /// </summary>
    private Dictionary<string, object> Parameters
    {
        get
        {
            return new Dictionary<string, object>
            {
                [nameof(GameView.GameId)] = Game.ServerId,
                [nameof(GameView.GameName)] = Game.Title,
                [nameof(GameView.Provider)] = Game.Provider,
                [nameof(GameView.Gateway)] = Game.Gateway,
                [nameof(GameView.FunMode)] = FunMode,
                [nameof(GameView.GatewayType)] = GatewayType
            };
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so Blazor's diff can match nodes between renders;
        // they must not be computed or reused across different nodes.
        builder.OpenComponent<Dialog>(0);
        builder.AddAttribute(1, "DisableSidePadding", true);
        builder.AddAttribute(2, "Options", new DialogOptions { FullScreen = true });
        builder.AddAttribute(3, "TitleContent", (RenderFragment)(title => title.AddContent(4, Game.Title)));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            // The lookup runs each time the fragment renders, keyed by `Game.Gateway`.
            var implementation = ComponentMapper.GetImplementation(Game.Gateway);

            if (implementation != null)
            {
                content.OpenComponent<DynamicComponent>(6);
                content.AddAttribute(7, "Type", implementation);
                content.AddAttribute(8, "Parameters", Parameters);
                content.CloseComponent();
                // The return keeps the fallback `GameView` from also being rendered beneath a
                // mapped component.
                return;
            }

            // The fallback uses its own sequence range (9–15), kept separate from the mapped
            // branch (6–8), so the diff treats the two branches as different nodes.
            content.OpenComponent<GameView>(9);
            content.AddAttribute(10, nameof(GameView.GameId), Game.ServerId);
            content.AddAttribute(11, nameof(GameView.GameName), Game.Title);
            content.AddAttribute(12, nameof(GameView.Provider), Game.Provider);
            content.AddAttribute(13, nameof(GameView.Gateway), Game.Gateway);
            content.AddAttribute(14, nameof(GameView.GatewayType), GatewayType);
            content.AddAttribute(15, nameof(GameView.FunMode), FunMode);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
