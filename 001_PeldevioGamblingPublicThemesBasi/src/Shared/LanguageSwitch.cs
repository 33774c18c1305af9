/*
 * Offers a language picker. On initialisation it loads the available languages, works out the
 * current one, and keeps the rest as choices in a select element. Picking an option sends the
 * chosen culture and UI culture to the server's language switch endpoint, then reloads the page in
 * the browser.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Flurl.Http;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.ApplicationConfigurations;
using Tjt.AspNetCore.WebAssembly.Localization;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public class LanguageSwitch: BaseComponent
{
    protected override async Task OnInitializedAsync()
    {
        OtherLanguages = await LanguageProvider.GetLanguagesAsync();
        // With no languages there is nothing to pick, so CurrentLanguage stays unset and the
        // select is not rendered.
        if (!OtherLanguages.Any()) return;
        // The current language is found by comparing each language's UiCultureName with the
        // provider's current CultureName. If nothing matches, the first listed language is used
        // instead.
        if (CurrentLanguage == null)
        {
            var current = await LanguageProvider.GetCurrentLanguageAsync();
            CurrentLanguage = OtherLanguages.FirstOrDefault(l => l.UiCultureName == current?.CultureName);
        }

        if (CurrentLanguage == null) CurrentLanguage = OtherLanguages.FirstOrDefault();

        OtherLanguages = OtherLanguages.Where(w => w.UiCultureName != CurrentLanguage.CultureName).ToImmutableList();
        await base.OnInitializedAsync();
    }

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    [Inject]
    private ILanguageProvider LanguageProvider { get; set; } = null!;

    protected IReadOnlyList<LanguageDto> OtherLanguages { get; set; } = null!;
    protected LanguageDto CurrentLanguage { get; set; } = null!;

    /// <summary>
    /// The name is a UiCultureName taken from the select's value, and it is looked up only among
    /// the remaining choices.
    /// </summary>
    protected virtual async Task ChangeLanguageAsync(string name)
    {
        var language = OtherLanguages.FirstOrDefault(w => w.UiCultureName == name);

        Navigation.CurrentUrl.Path.EnsureStartsWith('/');
        Navigation.QueryProperty<string>("culture").Value = null;
        try
        {
            await Http.Request("application-configuration/languages/Switch", "Api")
                          .SetQueryParams(
                              new
                              {
                                  culture = language.CultureName,
                                  uiCulture = language.UiCultureName,
                              })
                          .GetAsync();
        }
        catch (Exception)
        {
            throw;
        }
        // Runs only after the switch request completes without error, reloading the whole page so
        // the app starts again under the new culture.
        await JsRuntime.InvokeVoidAsync("location.reload");
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (OtherLanguages != null && OtherLanguages.Any())
        {
            __builder.OpenElement(0, "select");
            __builder.AddAttribute(1, "title", (string)L["Language"]);
            __builder.AddAttribute(2, "class", "form-select form-input bg-transparent border-none !text-white !rounded-2xl");
            __builder.AddAttribute(3, "onchange",
                EventCallback.Factory.Create<ChangeEventArgs>(this,
                     async e => await ChangeLanguageAsync(e.Value!.ToString()!)));
            foreach (var language in OtherLanguages)
            {
                __builder.OpenElement(4, "option");
                __builder.AddAttribute(5, "value", language.UiCultureName);
                __builder.AddAttribute(6, "selected", CurrentLanguage.UiCultureName == language.UiCultureName);
                // Every option shares sequence number 4, so keying each one by its UiCultureName
                // lets the renderer match options across renders.
                __builder.SetKey(language.UiCultureName);
                __builder.AddContent(7, language.DisplayName);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}
