/*
 * Wraps a JavaScript module stored next to the page and loaded by file name, with a version query
 * string. Its one operation starts the embedded game with a token, a game name and the current
 * language.
 */
#region

using System;
using System.Extensions;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.JSInterop;
using System.Globalization;
using System.Threading.Tasks;
using Tjt;
using Tjt.AspNetCore.Components.Web.JSInterop;

#endregion

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.Luckit;

public class LuckitModule : BaseJSModule
{
    public LuckitModule(IJSRuntime jsRuntime, IVersionProvider versionProvider, IWebAssemblyHostEnvironment assemblyHostEnvironment) : base(jsRuntime, versionProvider, assemblyHostEnvironment)
    {
    }

    public virtual ValueTask Initialize(string token, string game)
    {
        Console.WriteLine("Invoke");
        // The language argument is the current culture name cut with Left(2). For "en-US" that
        // gives "en".
        return InvokeSafeVoidAsync("init", token, game, CultureInfo.CurrentCulture.Name.Left(2));
    }
    /// <summary>
    /// Appending the provider's version gives each release its own module URL, so browsers do not
    /// reuse an older cached script.
    /// </summary>
    public override string ModuleFileName => $"./basic/Pages/Casino/Luckit/LuckitPage.razor.js?v={VersionProvider.Version}";
}
