/*
 * Base for views shown inside a dialog. It receives the cascading dialog instance and an optional
 * header title, and Back cancels that dialog.
 */
using Microsoft.AspNetCore.Components;

using System.Threading.Tasks;

using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public class ModalView: GamblingComponent
{
    [CascadingParameter]
    public DialogInstance Dialog { get; set; } = null!;

    [Parameter]
    public string? HeaderTitle { get; set; }

    protected async Task Back()
    {
        await Dialog.CancelAsync();
    }
}
