/*
 * Drives a multi-step registration dialog built on RegisterView. Initialization creates three
 * validators; the active step is held as a string key. Submitting signs the customer up, then
 * navigates and closes the dialog. LoadPromotionsAsync picks the largest deposit limit in the
 * chosen currency. Server validation errors move the user back to a step.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Components.Rendering;
using System.Extensions;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Customers.Validators;
using Peldevio.Gambling.Limits.Dtos;
using Peldevio.Gambling.Models;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;
using Tjt.AspNetCore.WebAssembly.Http;
using Tjt.AspNetCore.WebAssembly.Http.Client;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.Auth;

public partial class RegisterDialog : RegisterView
{
    /// <summary>
    /// Step keys are strings; the dialog opens on "0", and the error handling below also uses "2".
    /// </summary>
    private string _selectedStep = "0";
    private RegisterCustomerValidator? _userValidator;
    private ProfileDetailsValidator? _detailsValidator;
    private ProfileAddressValidator? _addressValidator;

    private LimitDto? PromotionPrice { get; set; }
    private bool IsFinished { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Each validator resolves its services from NonScopedServices.
        _userValidator = new RegisterCustomerValidator { ServiceProvider = NonScopedServices };
        _detailsValidator = new ProfileDetailsValidator { ServiceProvider = NonScopedServices };
        _addressValidator = new ProfileAddressValidator { ServiceProvider = NonScopedServices };

        await base.OnInitializedAsync();
    }

    private async Task LoadPromotionsAsync(CancellationToken cancellationToken)
    {
        try
        {
            var result = await Http.Request("bonuses", "Api")
                .GetJsonAsync<PromotionListDto>(cancellationToken: cancellationToken);

            // When no currency is chosen, "TRY" is used. With limits USD 500, TRY 1000 and TRY
            // 200, the TRY 1000 limit is picked. If nothing matches, PromotionPrice becomes null.
            var currency = RegisterInput.Currency ?? "TRY";
            PromotionPrice = result
                .Bonuses
                .SelectMany(s => s.DepositLimits)
                .Where(w => w.Currency == currency)
                .OrderByDescending(d => d.MaxValue)
                .FirstOrDefault();
        }
        catch (Exception exception)
        {
            // Only the message is logged; PromotionPrice keeps its previous value.
            Logger.LogError(exception.Message);
        }
    }

    private void ChangeStep(string step)
    {
        _selectedStep = step;
    }

    protected override async Task OnSubmit(CancellationToken cancellationToken)
    {
        try
        {
            Navigation.CurrentUrl.QueryParams.TryGetFirst("returnUrl", out var returnUrl);
            // The with expression sends a copy with Currencies cleared, leaving RegisterInput
            // unchanged; returnUrl is null when the query lacks it.
            var result = await AuthService.SignUpFullAsync(RegisterInput with { Currencies = null }, returnUrl?.ToString(),
                cancellationToken);
            IsFinished = true;
            // As in RegisterView: the new player goes to the menu item of the returned URL, or to the root.
            var item = await MenuManager!.GetMenuItemByUrlAsync(result.ReturnUrl);
            if (item != null) Navigation.NavigateTo(item.Url);
            else Navigation.NavigateTo(AppUrlProvider!.GetRootUrl().EnsureEndsWith('/'));
            await Dialog!.CloseAsync();
        }
        catch (RemoteCallException e)
        {
            // Only the first member across all validation errors decides the step. A "phoneNumber"
            // error goes to "2", any other to "0", and an error without validation details leaves
            // the step as is.
            if (e.Error?.ValidationErrors?.Any() == true)
                if (e.Error.ValidationErrors.SelectMany(s => s.Members).FirstOrDefault() == "phoneNumber")
                    ChangeStep("2");
                else
                    ChangeStep("0");

            await AlertErrorAsync(e);
        }
        catch (Exception exception)
        {
            await AlertErrorAsync(exception);
        }
    }
}
