/*
 * Holds the state of a game filter panel: the search text, the selected categories and the
 * selected providers. Typed search text goes into a reactive property whose stream waits for a 300
 * ms pause and drops repeats, then writes `Search` and raises `SearchChanged`; that subscription
 * is tied to the component through `DisposeWith`. Category and provider clicks toggle entries
 * directly in the lists the parent passed in, and the same list instance is handed back through
 * the matching changed callback. The CDN setting is read once during initialization.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Reactive.Bindings;
using Tjt.AspNetCore.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;

public class GameFilter : BaseComponent
{
    [Parameter] public string Search { get; set; }
    [Parameter] public List<(string Provider, string Thumbnail)> Providers { get; set; } = new();
    [Parameter] public List<string> Categories { get; set; } = new();
    [Parameter] public List<string> SelectedProviders { get; set; } = new();
    [Parameter] public List<string> SelectedCategories { get; set; } = new();
    [Parameter] public EventCallback<List<string>> SelectedProvidersChanged { get; set; }
    [Parameter] public EventCallback<List<string>> SelectedCategoriesChanged { get; set; }
    [Parameter] public EventCallback<string> SearchChanged { get; set; }

    protected bool ShowProviders { get; set; }
    protected bool ShowSearch { get; set; }
    protected bool ShowCategories { get; set; }

    /// <summary>
    /// Mode None means setting the value does not filter repeats by itself, so the
    /// `DistinctUntilChanged` in the pipeline is what drops them.
    /// </summary>
    protected ReactiveProperty<string> SearchText { get; set; } = new(null, ReactivePropertyMode.None);

    protected string Cdn { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // In Rx.NET, `Throttle` emits only after 300 ms with no new value: typing "abc" quickly
        // produces one emission, "abc". If the text is typed back to the value last sent before
        // the pause ends, `DistinctUntilChanged` drops it.
        SearchText
            .Throttle(TimeSpan.FromMilliseconds(300))
            .DistinctUntilChanged()
            .SubscribeAsync(async x =>
            {
                Search = x;
                await SearchChanged.InvokeAsync(x);
            }).DisposeWith(this);


        Cdn = await SettingProvider.GetOrNullAsync("CdnUrl");


        await base.OnInitializedAsync();
    }

    protected void ToggleProviders()
    {
        ShowProviders = !ShowProviders;
    }

    protected void ClearSearch()
    {
        // Setting null pushes null through the throttled pipeline, so about 300 ms later
        // `SearchChanged` receives null, unless null was already the last value sent.
        SearchText.Value = null;
        ShowSearch = false;
    }

    protected virtual async Task SelectCategory(string category)
    {
        // Toggles membership in the parent's own list, which is changed in place. If the list
        // holds a duplicate, `Remove` drops only the first copy.
        if (SelectedCategories.Contains(category))
        {
            SelectedCategories.Remove(category);
        }
        else
        {
            SelectedCategories.Add(category);
        }

        await SelectedCategoriesChanged.InvokeAsync(SelectedCategories);
    }

    protected virtual async Task SelectProvider(string provider)
    {
        if (SelectedProviders.Contains(provider))
        {
            SelectedProviders.Remove(provider);
        }
        else
        {
            SelectedProviders.Add(provider);
        }

        await SelectedProvidersChanged.InvokeAsync(SelectedProviders);
    }
}
