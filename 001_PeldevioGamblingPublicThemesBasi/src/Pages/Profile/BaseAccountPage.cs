/*
 * Base for the account profile page: it loads the customer's profile into ProfileInput through
 * StateService, then offers two reactive commands, one for self-exclusion and one for two-factor
 * settings. Both commands read ProfileInput, which the page's form edits, and both catch their
 * failures and show them as alerts. Turning on two-factor with an unconfirmed phone first sends a
 * check-phone request and then opens TwoFactorConfirmationDialog before the profile is reloaded.
 */
using System.Extensions;
using FluentValidation.Internal;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Services;
using Reactive.Bindings;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;

[Authorize]
public abstract class BaseAccountPage : BasePage
{
    [Inject]
    protected IAuthService AuthService { set; get; }

    /// <summary>
    /// Starts as an empty DTO so bindings have an object before LoadAsync finishes; LoadAsync
    /// replaces it rather than changing it.
    /// </summary>
    protected ProfileDto ProfileInput = new();

    protected AsyncReactiveCommand ExclusionCommand;
    protected AsyncReactiveCommand CheckPhoneCommand;
    /// <summary>
    /// Must be assigned before CheckPhoneCommand runs with two-factor on and an unconfirmed phone,
    /// because it is dereferenced there.
    /// </summary>
    protected FluentValidationValidator? _phoneValidatorRef;
    
    protected BaseAccountPage()
    {
        // DisposeWith ties each command's subscription to the page's lifetime.
        ExclusionCommand = new AsyncReactiveCommand()
            .WithSubscribe(SaveExclusionAsync)
            .DisposeWith(this);

        CheckPhoneCommand = new AsyncReactiveCommand()
            .WithSubscribe(CheckPhoneNumberAsync)
            .DisposeWith(this);
    }

    protected override async Task OnInitAsync()
    {
        await LoadAsync();

        await base.OnInitAsync();
    }

    private async Task LoadAsync()
    {
        // The HTTP fetch is handed to StateService as a factory under the key "ProfileDto" and can
        // be cancelled through TokenSource.
        ProfileInput = await StateService.GetOrAddValue(nameof(ProfileDto), async () =>
        {
            return await Http.Request("customers/get-profile").GetJsonAsync<ProfileDto>(cancellationToken: TokenSource.Token);
        });
    }

    private async Task SaveExclusionAsync()
    {
        try
        {
            // The anonymous object makes the body carry only the ExclusionPeriod property.
            await Http.Request("customers/update-self-exclusion").PostJsonAsync(new
            {
                ProfileInput.ExclusionPeriod
            }, cancellationToken: TokenSource.Token).ReceiveString();

            // A period above zero counts as activation; zero or a negative value takes the
            // deactivation branch.
            if (ProfileInput.ExclusionPeriod > 0)
            {
                AlertManager.Alerts.Success(L["SelfExclusionHasBeenActivated"].ToString().ToPascalCase(),
                    dismissTime: TimeSpan.FromSeconds(5));

                // The one-second pause keeps the alert on screen before the page navigates home,
                // and navigation happens before sign-out.
                await Task.Delay(1000);
                Navigation.NavigateToHome();
                await AuthService.SignOutAsync();
            }
            else
            {
                AlertManager.Alerts.Success(L["SelfExclusionHasBeenDeactivated"].ToString().ToPascalCase(),
                    dismissTime: TimeSpan.FromSeconds(5));
            }
        }
        catch (Exception e)
        {
            await AlertErrorAsync(e);
        }
    }

    private async Task CheckPhoneNumberAsync()
    {
        try
        {
            // Only enabling with an unconfirmed phone needs phone verification; disabling, or
            // enabling with a confirmed phone, goes straight to enable-tfa.
            if (ProfileInput.TwoFactorEnabled && !ProfileInput.PhoneNumberConfirmed)
            {

                // Only PhoneCode and PhoneNumber are validated, so other invalid profile fields do
                // not block this step.
                if (_phoneValidatorRef.Validate(opt =>
                    {
                        opt.IncludeProperties(nameof(ProfileInput.PhoneCode),nameof(ProfileInput.PhoneNumber));
                    }))
                {
                    // For example, PhoneCode "+44" and PhoneNumber "7700900000" give "+44
                    // 7700900000", which is used both as the path segment and as the dialog
                    // parameter.
                    var phone = ProfileInput.PhoneCode + " " + ProfileInput.PhoneNumber;

                    await Http.Request("customers/check-phone").AppendPathSegment(phone).PostJsonAsync(new { }, cancellationToken: TokenSource.Token)
                        .ReceiveString();
                    var modal = await ModalService.ShowAsync<TwoFactorConfirmationDialog>("Verify phone",
                        new DialogParameters
                        {
                            [nameof(TwoFactorConfirmationDialog.PhoneNumber)] = phone
                        });
                    var result = await modal.Result;

                    // A null result or null Data means the dialog ended without success, so
                    // nothing is reloaded.
                    if (result?.Data != null)
                    {
                        await LoadAsync();
                        AlertManager.Alerts.Success(L["TwoFactorAuthenticationHasBeenEnabledSuccessfully"]);
                    }
                }
            }
            else
            {
                // The boolean itself is the path segment, so one endpoint both enables and
                // disables two-factor.
                await Http.Request("customers/enable-tfa").AppendPathSegment(ProfileInput.TwoFactorEnabled).PostJsonAsync(new { }, cancellationToken: TokenSource.Token)
                    .ReceiveString();

                if (ProfileInput.TwoFactorEnabled)
                {
                    AlertManager.Alerts.Success(L["TwoFactorAuthenticationHasBeenEnabledSuccessfully"]);
                }
                else
                {
                    AlertManager.Alerts.Success(L["TwoFactorAuthenticationHasBeenDisabledSuccessfully"]);
                }
            }
        }
        catch (Exception e)
        {
            await AlertErrorAsync(e);
        }
    }
}
