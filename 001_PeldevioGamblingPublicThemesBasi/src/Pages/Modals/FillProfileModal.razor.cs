/*
 * A modal that loads the current customer's profile, lets the user move between steps and posts
 * the edited profile back. OnInitAsync builds both validators before loading. Submit runs through
 * a reactive command; on success the user store is refreshed and the dialog closes with true. Any
 * exception goes to HandleErrorAsync.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Customers.Validators;
using Peldevio.Gambling.Customers.Write;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;
using System.Net.Http;
using Tjt;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;

public partial class FillProfileModal : ModalView
{
    private ProfileDetailsValidator? _detailsValidator;
    private ProfileAddressValidator? _addressValidator;
    private ProfileDto ProfileInput { get; set; } = new();
    /// <summary>
    /// Step keys are strings. The modal starts at "0", and only ChangeStep updates it.
    /// </summary>
    private string _selectedStep = "0";
    private readonly AsyncReactiveCommand ProfileCommand;

    public FillProfileModal()
    {
        // DisposeWith(this) ties the command's subscription to the modal's lifetime.
        ProfileCommand = new AsyncReactiveCommand()
            .WithSubscribe(OnSubmit)
            .DisposeWith(this);
    }

    protected override async Task OnInitAsync()
    {
        _detailsValidator = new ProfileDetailsValidator { ServiceProvider = NonScopedServices };
        _addressValidator = new ProfileAddressValidator { ServiceProvider = NonScopedServices };

        await LoadAsync();

        await base.OnInitAsync();
    }

    private async Task LoadAsync()
    {
        ProfileInput = await Http
            .Request("customers/get-profile", "Api")
            .GetJsonAsync<ProfileDto>(cancellationToken: TokenSource.Token);
    }

    private void ChangeStep(string step)
    {
        _selectedStep = step;
    }

    private async Task OnSubmit()
    {
        try
        {
            // The `with` copy clears Countries in the request only, so ProfileInput keeps its
            // list.
            var request = new UpdateCustomerDto(ProfileInput with { Countries = null });

            // The bool reply is discarded. A failed request throws and is caught below.
            _ = await Http
                .Request("customers/update-profile", "Api")
                .PostJsonAsync(request)
                .ReceiveJson<bool>();

            await AppStore.RefreshUser();
            await Dialog!.CloseAsync(true);
        }
        catch (Exception ex)
        {
            await HandleErrorAsync(ex);
        }
    }
}
