/*
 * Shows a registration form in a modal dialog. On init it fetches a prefilled RegisterDto from
 * "customers/get-register" on the "Api" client, and BuildRenderTree builds the form against that
 * object by hand. A valid submit runs RegisterCommand, which calls OnSubmit with the token from
 * TokenSource. OnSubmit signs the user up through IAuthService, passing on any returnUrl query
 * parameter, then navigates and closes the dialog. While the command runs, the form shows a
 * spinner overlay and disables the submit button. A second button swaps this dialog for the
 * sign-in dialog.
 */
using System.Linq.Expressions;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Services;
using Reactive.Bindings;
using System.Extensions;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.AspNetCore.Components.Web.Navigation.Urls;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

public class RegisterView : ModalView
{
	[Inject] protected IAuthService? AuthService { get; set; }
	[Inject] protected IMenuManager? MenuManager { get; set; }
	[Inject] protected IAppUrlProvider? AppUrlProvider { get; set; }

	protected RegisterDto RegisterInput { get; set; } = new();

	/// <summary>
	/// An AsyncReactiveCommand reports CanExecute as false while its async subscription is running;
	/// the render code reads that to show the busy state.
	/// </summary>
	protected readonly AsyncReactiveCommand RegisterCommand;

	public RegisterView()
	{
		RegisterCommand = new AsyncReactiveCommand()
			.WithSubscribe(async () => await OnSubmit(TokenSource.Token))
			.DisposeWith(this);
	}

	protected override async Task OnInitAsync()
	{
		// Loads the form model before the base initialisation runs.
		await LoadAsync();
		await base.OnInitAsync();
	}

	protected override async Task OpenLogin()
	{
		// Dismisses this dialog first, then opens SignInView with an empty title and an empty
		// TransitionEnter option.
		await Dialog!.DismissAsync();
		ModalService.Show<SignInView>("", new DialogOptions
		{
			TransitionEnter = ""
		});
	}

	protected virtual async Task LoadAsync()
	{
		RegisterInput = await Http.Request("customers/get-register", "Api").GetJsonAsync<RegisterDto>(cancellationToken: TokenSource.Token);
		// Falls back to the first offered currency when the server sends none. For example,
		// Currency "" with Currencies ["EUR","USD"] becomes "EUR". If Currencies is empty,
		// FirstOrDefault yields null.
		if (string.IsNullOrEmpty(RegisterInput.Currency)) RegisterInput.Currency = RegisterInput.Currencies.FirstOrDefault();
	}

	protected virtual async Task OnSubmit(CancellationToken cancellationToken)
	{
		try
		{
			// When no returnUrl parameter is present, returnUrl stays null and null is passed to
			// SignUpAsync.
			Navigation.CurrentUrl.QueryParams.TryGetFirst("returnUrl", out var returnUrl);
			// The `with` expression sends a copy with Currencies set to null. RegisterInput keeps
			// its list, so the currency options still render after a failed attempt.
			var result = await AuthService!.SignUpAsync(RegisterInput with
			{
				Currencies = null,
			}, returnUrl?.ToString(), cancellationToken);
			// A null result or an empty access token is treated as a failed sign-up. The exception
			// goes to the catch block, so the user sees the message through HandleErrorAsync.
			if (string.IsNullOrEmpty(result?.AccessToken))
			{
				throw new UserFriendlyException("Invalid Login");
			}
			// The returned ReturnUrl is used only if it matches a menu item; otherwise the app
			// root is used, with a trailing '/' added if missing.
			var item = await MenuManager!.GetMenuItemByUrlAsync(result!.ReturnUrl);
			if (item != null) Navigation.NavigateTo(item.Url);
			else Navigation.NavigateTo(AppUrlProvider!.GetRootUrl().EnsureEndsWith('/'));
			// Reached only on success; on any error the dialog stays open so the user can correct
			// the input.
			await Dialog!.CloseAsync();
		}
		catch (Exception ex)
		{
			await HandleErrorAsync(ex);
		}
		finally
		{
			// Runs after success and failure alike. The password is cleared, so any later attempt
			// needs it entered again.
			RegisterInput.Password = string.Empty;
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers are fixed literals that the renderer uses to diff output. Gaps are
		// allowed, but the numbers must not be computed or reused within the same fragment.
		builder.OpenComponent<Tjt.AspNetCore.WebAssembly.Theming.Components.Dialog>(0);
		builder.AddAttribute(1, "ChildContent", (RenderFragment)(dialog =>
		{
			dialog.OpenElement(2, "div");
			dialog.AddAttribute(3, "class", "md:mx-auto max-w-sm py-8");

			dialog.OpenElement(4, "h3");
			dialog.AddAttribute(5, "class", "mb-8 font-heading text-white font-bold text-center");
			dialog.AddContent(6, (string)L["Register"]);
			dialog.CloseElement();

			dialog.OpenComponent<FormValidations>(8);
			dialog.AddAttribute(9, "class", "w-full flex flex-col gap-3");
			dialog.AddAttribute(10, "Model", RegisterInput);
			// Submission goes through RegisterCommand rather than straight to OnSubmit, so
			// CanExecute tracks the running request.
			dialog.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create(this, async () => await RegisterCommand.ExecuteAsync()));
			dialog.AddAttribute(12, "ChildContent", (RenderFragment)(form =>
			{
				form.OpenComponent<PageAlert>(13);
				form.CloseComponent();

				// The overlay is rendered only while the command is busy.
				if (!RegisterCommand.CanExecute())
				{
					form.OpenComponent<Overlay>(14);
					form.AddAttribute(15, "Visible", true);
					form.AddAttribute(16, "Absolute", true);
					form.AddAttribute(17, "LightBackground", true);
					form.AddAttribute(18, "ChildContent", (RenderFragment)(overlay =>
					{
						overlay.OpenComponent<CircleFade>(19);
						overlay.AddAttribute(20, "Color", "var(--palette-primary)");
						overlay.AddAttribute(21, "Size", "60px");
						overlay.AddAttribute(22, "Center", true);
						overlay.CloseComponent();
					}));
					form.CloseComponent();
				}

				form.OpenElement(23, "fieldset");
				form.OpenElement(24, "div");
				form.AddAttribute(25, "class", "relative");
				form.OpenComponent<InputText>(26);
				form.AddAttribute(27, "type", "email");
				form.AddAttribute(28, "class", "form-input");
				form.AddAttribute(29, "placeholder", (object)L["Email"]);
				form.AddAttribute(30, "Value", RegisterInput.Email);
				form.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value => RegisterInput.Email = value));
				// ValueExpression names the bound property, so the input and its ValidationMessage
				// refer to the same field in the edit context.
				form.AddAttribute(32, "ValueExpression", (Expression<Func<string>>)(() => RegisterInput.Email));
				form.CloseComponent();
				form.OpenComponent<ValidationMessage<string>>(34);
				form.AddAttribute(35, "For", (Expression<Func<string>>)(() => RegisterInput.Email));
				form.CloseComponent();
				form.CloseElement();
				form.CloseElement();

				form.OpenElement(37, "fieldset");
				form.OpenElement(38, "div");
				form.AddAttribute(39, "class", "relative");
				form.OpenComponent<InputText>(40);
				form.AddAttribute(41, "class", "form-input");
				form.AddAttribute(42, "placeholder", (object)L["UserName"]);
				form.AddAttribute(43, "Value", RegisterInput.UserName);
				form.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<string>(this, value => RegisterInput.UserName = value));
				form.AddAttribute(45, "ValueExpression", (Expression<Func<string>>)(() => RegisterInput.UserName));
				form.CloseComponent();
				form.OpenComponent<ValidationMessage<string>>(47);
				form.AddAttribute(48, "For", (Expression<Func<string>>)(() => RegisterInput.UserName));
				form.CloseComponent();
				form.CloseElement();
				form.CloseElement();

				form.OpenElement(50, "fieldset");
				form.OpenElement(51, "div");
				form.AddAttribute(52, "class", "relative");
				form.OpenComponent<InputSelect<string>>(53);
				form.AddAttribute(54, "class", "form-select");
				form.AddAttribute(55, "Value", RegisterInput.Currency);
				form.AddAttribute(56, "ValueChanged", EventCallback.Factory.Create<string>(this, value => RegisterInput.Currency = value));
				form.AddAttribute(57, "ValueExpression", (Expression<Func<string>>)(() => RegisterInput.Currency));
				form.AddAttribute(58, "ChildContent", (RenderFragment)(options =>
				{
					// Emits one option per offered currency, using the same string for both value
					// and text.
					foreach (var currency in RegisterInput.Currencies)
					{
						options.OpenElement(59, "option");
						options.AddAttribute(60, "value", currency);
						options.AddContent(61, currency);
						options.CloseElement();
					}
				}));
				form.CloseComponent();
				form.OpenComponent<ValidationMessage<string>>(63);
				form.AddAttribute(64, "For", (Expression<Func<string>>)(() => RegisterInput.Currency));
				form.CloseComponent();
				form.CloseElement();
				form.CloseElement();

				form.OpenElement(66, "fieldset");
				form.OpenElement(67, "div");
				form.AddAttribute(68, "class", "relative");
				form.OpenComponent<InputText>(69);
				form.AddAttribute(70, "type", "password");
				form.AddAttribute(71, "class", "form-input");
				form.AddAttribute(72, "placeholder", (object)L["DisplayName:Password"]);
				form.AddAttribute(73, "Value", RegisterInput.Password);
				// The password binding writes straight into RegisterInput, which OnSubmit's
				// finally block later clears.
				form.AddAttribute(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value => RegisterInput.Password = value));
				form.AddAttribute(75, "ValueExpression", (Expression<Func<string>>)(() => RegisterInput.Password));
				form.CloseComponent();
				form.OpenComponent<ValidationMessage<string>>(77);
				form.AddAttribute(78, "For", (Expression<Func<string>>)(() => RegisterInput.Password));
				form.CloseComponent();
				form.CloseElement();
				form.CloseElement();

				form.OpenElement(80, "div");
				form.AddAttribute(81, "class", "grid gap-2 mt-4");
				form.OpenElement(82, "button");
				// Disabling the button while the command runs blocks a second submit during an
				// in-flight sign-up.
				form.AddAttribute(83, "disabled", !RegisterCommand.CanExecute());
				form.AddAttribute(84, "class", "btn btn-primary w-full");
				form.AddAttribute(85, "type", "submit");
				form.AddContent(86, (string)L["Register"]);
				form.CloseElement();

				form.OpenElement(88, "p");
				form.AddAttribute(89, "class", "text-center text-white");
				form.AddContent(90, (string)L["AlreadyHaveAnAccount"]);
				form.AddMarkupContent(91, " ");
				form.OpenElement(92, "button");
				form.AddAttribute(93, "type", "button");
				// Declared as type "button" so it opens the login dialog without submitting the
				// form.
				form.AddAttribute(94, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenLogin));
				form.AddAttribute(95, "class", "text-primary underline !normal-case");
				form.AddContent(96, (string)L["Login"]);
				form.CloseElement();
				form.CloseElement();
				form.CloseElement();
			}));
			dialog.CloseComponent();

			dialog.CloseElement();
		}));
		builder.CloseComponent();
	}
}
