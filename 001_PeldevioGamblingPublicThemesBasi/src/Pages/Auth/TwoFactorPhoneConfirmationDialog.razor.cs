/*
 * Completes a two-factor login from a modal dialog. CheckPhoneCommand sends the entered code,
 * together with the Password and UserNameOrEmailAddress parameters, to the auth service. A
 * response without an access token counts as a failed login. On success the dialog navigates to
 * the menu item matching the returned URL, or to the site root, and then closes. Errors are shown
 * as an alert, and the code is cleared after every attempt.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Extensions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Services;
using Reactive.Bindings;
using Tjt.AspNetCore.Components.Web.Navigation.Urls;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

public partial class TwoFactorPhoneConfirmationDialog : ModalView
{
        #region Injected Services

        [Inject] protected IAuthService AuthService { get; set; }
    	
        [Inject]protected IMenuManager MenuManager { get; set; }
        
        [Inject] protected IAppUrlProvider AppUrlProvider { get; set; }
        #endregion
        [Parameter] public string Password { get; set; }
        
        [Parameter] public string UserNameOrEmailAddress { get; set; }
        
        [Required]
        private string Code {  get; set;}

        protected AsyncReactiveCommand CheckPhoneCommand;
        
        public TwoFactorPhoneConfirmationDialog()
        {
            // DisposeWith(this) ties the command's subscription to the component, so it is
            // released when the dialog is disposed.
            CheckPhoneCommand = new AsyncReactiveCommand().WithSubscribe(CheckPhoneNumberAsync).DisposeWith(this);

        }
        private async Task CheckPhoneNumberAsync()
        {
            try
            {
                // The boolean result is ignored; with no returnUrl in the query, returnUrl stays
                // null and null is passed to the service.
                Navigation.CurrentUrl.QueryParams.TryGetFirst("returnUrl", out var returnUrl);
                LoginStateResultDto loginState = await AuthService.LoginWithTwoFactorInAsync(new LoginTwoFactorDto()
                {
                    Password = this.Password,
                    UserNameOrEmailAddress = this.UserNameOrEmailAddress,
                    Code = this.Code
                }, returnUrl?.ToString());
                // A null state and an empty token both raise UserFriendlyException, which the
                // catch below shows as an alert, so the dialog stays open for another try.
                if (string.IsNullOrEmpty(loginState?.AccessToken))
                {
                    throw new UserFriendlyException("Invalid Login");
                }

                var item = await MenuManager.GetMenuItemByUrlAsync(loginState.ReturnUrl);
                if (item != null)
                {
                    Navigation.NavigateTo(item.Url);
                }
                else
                {
                    // EnsureEndsWith('/') guarantees a trailing slash, for example turning "/app"
                    // into "/app/".
                    Navigation.NavigateTo(AppUrlProvider.GetRootUrl().EnsureEndsWith('/'));
                }

                await Dialog.CloseAsync();

            }
            catch (Exception e)
            {
                await AlertErrorAsync(e);
            }
            finally
            {
                // Runs after both success and failure, so a used or rejected code is not kept for
                // the next attempt.
                Code = string.Empty;

            }
            
        }
        
}
