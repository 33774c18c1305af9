/*
 * End-to-end tests of the public site's account flows. Each test builds a ClientContext against
 * the shared ServerFixture, renders App at a route and drives it through CSS selectors. It then
 * checks the rendered markup, the client's ICurrentUser and the accounts in the server's store.
 * The helpers below open the app, fill fields on the renderer's thread, walk the register dialog
 * and count menu reloads from IAppStore. Some tests replace one endpoint's answer with Flurl's
 * HttpTest and let every other call reach the fixture. The last theory runs the form validators
 * directly, without rendering.
 */
using System.Net.Http.Json;
using System.Reactive.Linq;
using AngleSharp.Dom;
using Bunit;
using FluentValidation;
using Flurl.Http.Testing;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Customers.Validators;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Peldevio.Gambling.Public.Themes.Garnotix;
using Tjt.AspNetCore.WebAssembly.Users;

namespace Peldevio.Gambling.Tests;

/// <summary>
/// xUnit gives every test of this class the same ServerFixture, so accounts persist between tests;
/// tests that change an account make their own with NewPlayer or Unique instead of touching "demo".
/// </summary>
public class AuthTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Upper bound for every WaitForAssertion and WaitForElement; the UI updates only after its
    /// calls to the fixture server complete.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    // J02
    [Fact]
    public async Task The_drawer_shows_a_players_balances_and_account_actions()
    {
        using var client = new ClientContext(server);
        // Signing in before rendering makes App start authenticated, so the header's primary
        // button opens the drawer.
        await client.SignInAsync("demo", "Demo1234!");
        var app = OpenApp(client);

        app.Find("header button.text-primary").Click();

        app.WaitForAssertion(() =>
        {
            var drawer = app.Find("aside.tjt-drawer").TextContent;
            // Amounts follow Currency.ToString: 350 in EUR prints with N2 in the invariant culture
            // as "350.00 EUR".
            foreach (var text in new[] { "demo", "Total balance", "350.00 EUR", "Deposit", "Withdrawal", "Logout" })
                Assert.Contains(text, drawer);
        }, Wait);
    }

    // J06
    [Fact]
    public async Task Picking_a_language_switches_the_culture_on_the_server_and_reloads()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client);

        // The test relies on the language picker being the first dropdown trigger in the header.
        app.FindAll("header .tjt-dropdown-trigger")[0].Click();
        app.WaitForElement("button:contains('Türkçe')", Wait).Click();

        // VerifyInvoke throws until the page has called location.reload, so WaitForAssertion
        // retries it until then.
        app.WaitForAssertion(() => client.JSInterop.VerifyInvoke("location.reload"), Wait);
        // The configuration is read through the client's own HttpClient, so it reflects what the
        // client's choice changed on the server rather than what the page renders.
        var configuration = await client.Services.GetRequiredService<HttpClient>()
            .GetFromJsonAsync<Tjt.AspNetCore.WebAssembly.ApplicationConfigurations.ApplicationConfigurationDto>("api/application-configuration");
        Assert.Equal("tr", configuration!.Localization.CurrentCulture!.CultureName);
        // The Turkish text of key "Login" in the "Default" resource proves the localization values
        // switched along with the culture name.
        Assert.Equal("Giriş", configuration.Localization.Values["Default"]["Login"]);
    }

    // J08
    [Fact]
    public void Signing_in_from_the_header_signs_the_player_in()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client);
        // Created before the sign-in so that only the reload caused by this sign-in is counted.
        var menuReloads = CountMenuReloads(client);

        OpenSignIn(app, "demo", "Demo1234!").Submit();

        app.WaitForAssertion(() => Assert.Contains("350.00 EUR", app.Find("header").TextContent), Wait);
        app.WaitForAssertion(() => Assert.Equal(1, menuReloads()), Wait);
        Assert.True(client.Services.GetRequiredService<ICurrentUser>().IsAuthenticated);
        // No form left in the markup means the sign-in dialog closed.
        Assert.Empty(app.FindAll("form"));
    }

    [Fact]
    public void A_wrong_password_is_refused_in_the_dialog()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client);

        OpenSignIn(app, "demo", "wrong-password").Submit();

        // A refused password leaves the dialog open and shows the server's message inside the
        // form.
        app.WaitForAssertion(() => Assert.Contains("Invalid user name or password.", app.Find("form").TextContent), Wait);
        Assert.False(client.Services.GetRequiredService<ICurrentUser>().IsAuthenticated);
    }

    // J09
    [Fact]
    public void A_two_factor_player_signs_in_with_the_code_sent_by_sms()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client);

        OpenSignIn(app, "lucky7", "Lucky1234!").Submit();
        // For this account the first submit does not sign in; the same form switches to the SMS
        // code step.
        app.WaitForAssertion(() => Assert.Contains("An SMS with a confirmation code", app.Find("form").TextContent), Wait);
        Fill(app, "form input", "000000");
        app.Find("form button").Click();
        // The wrong code is refused in place, and the dialog stays on the code step for the next
        // attempt.
        app.WaitForAssertion(() => Assert.Contains("The code is not valid.", app.Find("form").TextContent), Wait);

        var menuReloads = CountMenuReloads(client);
        // The valid code is read from the code the server stored under "login", so the test needs
        // no SMS.
        Fill(app, "form input", server.Store.FindAccount("lucky7")!.Codes["login"]);
        app.Find("form button").Click();

        // 1200 in TRY prints as "1,200.00 TRY" because N2 in the invariant culture groups
        // thousands with a comma.
        app.WaitForAssertion(() => Assert.Contains("1,200.00 TRY", app.Find("header").TextContent), Wait);
        app.WaitForAssertion(() => Assert.Equal(1, menuReloads()), Wait);
    }

    // J10
    [Fact]
    public void The_register_dialog_creates_the_account_in_three_steps_and_signs_the_player_in()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client);
        // A fresh name, since the shared store keeps accounts and a taken name is refused, as the
        // "demo" case below shows.
        var name = Unique("reg");
        var menuReloads = CountMenuReloads(client);

        // The server accepts this phone number; the theory below uses "12345" for a phone number
        // it refuses.
        FillRegisterSteps(app, name, "7700900456");

        app.WaitForAssertion(() => Assert.Empty(app.FindAll("form")), Wait);
        app.WaitForAssertion(() => Assert.Equal(1, menuReloads()), Wait);
        Assert.Equal(name, client.Services.GetRequiredService<ICurrentUser>().UserName);
        // The first name typed in the second step must reach the stored profile, not only the
        // client.
        Assert.Equal("Ada", server.Store.FindAccount(name)!.Profile.FirstName);
    }

    [Theory]
    [InlineData(null, "12345", "City")]                  // phone refused by the server: back to the address step
    [InlineData("demo", "7700900456", "E-mail address")] // user name taken: back to the account step
    public void A_refused_registration_returns_to_the_step_of_the_field(string? name, string phone, string stepText)
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client);

        FillRegisterSteps(app, name ?? Unique("reg"), phone);

        // The refusal is shown, and the sign-up has finished (its buttons are enabled again).
        app.WaitForAssertion(() =>
        {
            Assert.NotNull(app.Find(".tjt-page-alert"));
            Assert.Empty(app.FindAll("form button[disabled]"));
        }, Wait);
        // Checked after the wait, once the dialog has switched back to the step that holds the
        // refused field.
        Assert.Contains(stepText, app.Find("form").TextContent);
    }

    // J11
    [Fact]
    public void Forgot_password_sends_a_reset_link()
    {
        using var client = new ClientContext(server);
        var name = NewPlayer();
        var app = OpenApp(client);

        app.Find("header button:contains('Login')").Click();
        app.WaitForElement("button:contains('Forgotten password?')", Wait).Click();
        app.WaitForElement("form p:contains('reset your password')", Wait);
        // The address matches the one NewPlayer registered for this name.
        Fill(app, "form input", $"{name}@example.com");
        app.Find("form").Submit();

        app.WaitForAssertion(() => Assert.Contains("a link to reset the password has been sent", app.Find(".tjt-notifications").TextContent), Wait);
        Assert.True(server.Store.FindAccount(name)!.Codes.ContainsKey("reset"));
    }

    // J12
    [Fact]
    public async Task The_reset_link_sets_a_new_password()
    {
        using var client = new ClientContext(server);
        var account = server.Store.FindAccount(NewPlayer())!;
        // The reset code is planted in the store so that the link can carry a known token.
        account.Codes["reset"] = "RESET1";
        var app = OpenApp(client, $"/auth/reset-password?UserId={account.Id}&ResetToken=RESET1");

        app.WaitForElement("form input[type=password]:not([disabled])", Wait);
        Fill(app, "form input[type=password]", "Changed1!");
        // Index 1 is the second password field, the repeat of the new password.
        Fill(app, "form input[type=password]", "Changed1!", 1);
        app.Find("form").Submit();

        app.WaitForAssertion(() => Assert.Contains("Your password has been reset.", app.Find(".tjt-notifications").TextContent), Wait);
        using var http = server.CreateClient();
        // A direct login against the server proves the new password works outside the UI.
        var login = await http.PostAsJsonAsync("api/auth/login", new LoginDto(account.UserName, "Changed1!", false));
        Assert.NotNull((await login.Content.ReadFromJsonAsync<LoginStateResultDto>())!.AccessToken);
    }

    // J13
    [Fact]
    public void The_confirmation_link_confirms_the_email_address()
    {
        using var client = new ClientContext(server);
        var account = server.Store.FindAccount(NewPlayer())!;
        // The token is the code that registration stored under "email".
        var app = OpenApp(client, $"/auth/confirm-email?UserId={account.Id}&Token={account.Codes["email"]}");

        app.WaitForAssertion(() => Assert.Contains("Your e-mail address has been confirmed.", app.Find("main").TextContent), Wait);
        Assert.True(account.EmailConfirmed);
    }

    [Fact]
    public void A_confirmation_whose_result_is_false_is_not_shown_as_confirmed()
    {
        using var http = new HttpTest();
        // The replaced answer has a success status, so the page has to read the result value and
        // not rely on the status alone.
        http.ForCallsTo("*/api/auth/confirm-email").RespondWithJson(new { result = false });
        // Only the matched endpoint is faked; every other call still reaches the fixture server.
        http.AllowRealHttp();
        using var client = new ClientContext(server);
        var account = server.Store.FindAccount(NewPlayer())!;

        var app = OpenApp(client, $"/auth/confirm-email?UserId={account.Id}&Token={account.Codes["email"]}");

        app.WaitForAssertion(() => Assert.Contains("Something went wrong. Please try again.", app.Find("main").TextContent), Wait);
        Assert.DoesNotContain("Your e-mail address has been confirmed.", app.Find("main").TextContent);
    }

    // J14
    [Fact]
    public async Task Signing_out_from_the_drawer_shows_the_sign_in_buttons_again()
    {
        using var client = new ClientContext(server);
        await client.SignInAsync("demo", "Demo1234!");
        var app = OpenApp(client);
        var menuReloads = CountMenuReloads(client);
        app.Find("header button.text-primary").Click();

        app.WaitForElement("aside.tjt-drawer button:contains('Logout')", Wait).Click();

        app.WaitForAssertion(() => Assert.Contains("Login", app.Find("header").TextContent), Wait);
        app.WaitForAssertion(() => Assert.Equal(1, menuReloads()), Wait);
        Assert.False(client.Services.GetRequiredService<ICurrentUser>().IsAuthenticated);
    }

    [Fact]
    public async Task A_sign_out_the_server_answers_with_an_error_page_still_signs_the_player_out()
    {
        using var http = new HttpTest();
        // An HTML body with status 502 is not the JSON the client expects, yet the player must
        // still end up signed out.
        http.ForCallsTo("*/api/auth/logout").RespondWith("<html><body>502 Bad Gateway</body></html>", 502);
        http.AllowRealHttp();
        using var client = new ClientContext(server);
        // The password is the one the Account helper gives every player that NewPlayer creates.
        await client.SignInAsync(NewPlayer(), "Secret1");
        var app = OpenApp(client);
        app.Find("header button.text-primary").Click();

        app.WaitForElement("aside.tjt-drawer button:contains('Logout')", Wait).Click();

        app.WaitForAssertion(() => Assert.False(client.Services.GetRequiredService<ICurrentUser>().IsAuthenticated), Wait);
    }

    /// <summary>
    /// Each row holds a validator, a model and the property name of the first expected error, or
    /// null when the model must pass. Account("TRY", "") fails on TC while EUR with an empty TC
    /// passes. The two TC values differ only in their last digit, and only the second is accepted.
    /// A birthday exactly 18 years ago passes; one day later fails.
    /// </summary>
    public static TheoryData<IValidator, object, string?> FormRules() => new()
    {
        { new LoginValidator(), new LoginDto("demo", "", false), "Password" },
        { new SendPasswordResetCodeValidator(), new SendPasswordResetCodeDto("not-an-address"), "Email" },
        { new SendPasswordResetCodeValidator(), new SendPasswordResetCodeDto("demo@example.com"), null },
        { new ResetPasswordValidator(), new ResetPasswordDto(Guid.NewGuid(), "t") { Password = "Secret1", RePassword = "Secret2" }, "RePassword" },
        { new ResetPasswordValidator(), new ResetPasswordDto(Guid.NewGuid(), "t") { Password = "Secret1", RePassword = "Secret1" }, null },
        { new RegisterCustomerValidator(), Account("EUR", ""), null },
        { new RegisterCustomerValidator(), Account("EUR", "") with { Email = "" }, "Email" },
        { new RegisterCustomerValidator(), Account("EUR", "") with { Password = "12345" }, "Password" },
        { new RegisterCustomerValidator(), Account("TRY", ""), "TC" },
        { new RegisterCustomerValidator(), Account("TRY", "10000000147"), "TC" },
        { new RegisterCustomerValidator(), Account("TRY", "10000000146"), null },
        { new ProfileDetailsValidator(), Details(DateTime.Today.AddYears(-18)), null },
        { new ProfileDetailsValidator(), Details(DateTime.Today.AddYears(-18).AddDays(1)), "BirthDay" },
        { new ProfileDetailsValidator(), Details(DateTime.Today.AddYears(-30)) with { BirthDay = new BirthDayDto { Year = 1990, Month = 0, Day = 1 } }, "BirthDay.Month" },
        { new ProfileAddressValidator(), new ProfileDto { PhoneCode = "+44", PhoneNumber = "77OO9", Country = "Malta", CityName = "Valletta", ZipCode = "VLT", Address = "1 Street" }, "PhoneNumber" },
    };

    [Theory]
    [MemberData(nameof(FormRules))]
    public void The_forms_rules_refuse_the_field_in_error(IValidator validator, object model, string? refusedField)
    {
        // ValidationContext<object> lets the non-generic IValidator check any model type from the
        // table.
        var errors = validator.Validate(new ValidationContext<object>(model)).Errors;

        // Only the first error is compared, so a model with several errors passes when its first
        // error is the expected field; FirstOrDefault gives null when there are none.
        Assert.Equal(refusedField, errors.FirstOrDefault()?.PropertyName);
    }

    /// <summary>
    /// A valid EUR account; rows vary one field with a with expression.
    /// </summary>
    private static RegisterDto Account(string currency, string tc) =>
        new() { Email = "new@example.com", UserName = "newplayer", Password = "Secret1", Currency = currency, TC = tc };

    private static ProfileDto Details(DateTime born) =>
        new() { FirstName = "Ada", LastName = "Lovelace", Gender = "F", BirthDay = new BirthDayDto { Year = born.Year, Month = born.Month, Day = born.Day } };

    private static IRenderedComponent<App> OpenApp(ClientContext client, string route = "/")
    {
        // The route is set after rendering so that the rendered router handles the navigation. The
        // header's primary button shows whether or not the player is signed in, so waiting for it
        // fits every test.
        var app = client.Render<App>();
        client.Services.GetRequiredService<NavigationManager>().NavigateTo(route);
        app.WaitForElement("header button.text-primary", Wait);
        return app;
    }

    /// <summary>Opens the sign-in dialog from the header's Login button and types the credentials.</summary>
    private static IElement OpenSignIn(IRenderedComponent<App> app, string user, string password)
    {
        app.Find("header button:contains('Login')").Click();
        app.WaitForElement("form input", Wait);
        Fill(app, "form input[type=text]", user);
        Fill(app, "form input[type=password]", password);
        return app.Find("form");
    }

    /// <summary>Goes through the three steps of the register dialog that the header's Register button opens.</summary>
    private static void FillRegisterSteps(IRenderedComponent<App> app, string name, string phone)
    {
        app.Find("header button:contains('Register')").Click();
        // The EUR option appears only after the currency list has loaded, which marks the first
        // step as ready.
        app.WaitForElement("form select option[value=EUR]", Wait);
        Fill(app, "form input[type=email]", $"{name}@example.com");
        Fill(app, "form input[placeholder='User name']", name);
        Fill(app, "form input[type=password]", "Secret123");
        app.Find("form").Submit();

        // The Year select exists only in the second step, so its presence shows that the first
        // submit advanced.
        app.WaitForElement("form select[aria-label=Year]", Wait);
        Fill(app, "form input.form-input", "Ada");
        // By position, the first form-input is the first name and the second is the last name; the
        // first select is the gender.
        Fill(app, "form input.form-input", "Lovelace", 1);
        Fill(app, "form select", "F");
        Fill(app, "form select[aria-label=Year]", "1990");
        Fill(app, "form select[aria-label=Month]", "5");
        Fill(app, "form select[aria-label=Day]", "17");
        app.Find("form").Submit();

        app.WaitForElement("form input[type=tel]", Wait);
        Fill(app, "form input[type=tel]", phone);
        // In the address step the first select is the phone code; form-input positions 1 to 3 are
        // city, postcode and street.
        Fill(app, "form select", "+44");
        Fill(app, "form select[aria-label=Country]", "United Kingdom");
        Fill(app, "form input.form-input", "London", 1);
        Fill(app, "form input.form-input", "N1 9GU", 2);
        Fill(app, "form input.form-input", "1 High Street", 3);
        app.Find("form").Submit();
    }

    /// <summary>Registers a player of the test's own through the server's sign-up endpoint; returns the user name.</summary>
    private string NewPlayer()
    {
        var name = Unique("auth");
        using var http = server.CreateClient();
        // Blocks on the call; EnsureSuccessStatusCode throws if the server refuses the sign-up, so
        // the test fails there instead of later.
        http.PostAsJsonAsync("api/auth/register", Account("EUR", "") with { Email = $"{name}@example.com", UserName = name })
            .GetAwaiter().GetResult().EnsureSuccessStatusCode();
        return name;
    }

    /// <summary>
    /// Counts the menus the layout loads from now on. It reloads the menu when the sign-in state changes, in an async
    /// handler of its own: a test that changes the state waits for that reload so that it does not outlive the client.
    /// </summary>
    private static Func<int> CountMenuReloads(ClientContext client)
    {
        var reloads = 0;
        // Skip(1) drops the first value the Menu stream gives, so only later loads count. The
        // closure shares the reloads variable with the returned function, which reads its current
        // value.
        client.Services.GetRequiredService<IAppStore>().Menu.Skip(1).Subscribe(_ => reloads++);
        return () => reloads;
    }

    /// <summary>Changes the value of the <paramref name="index"/>th element the selector finds, found afresh on the renderer's thread.</summary>
    private static void Fill(IRenderedComponent<App> app, string selector, string value, int index = 0) =>
        app.InvokeAsync(() => app.FindAll(selector)[index].Change(value)).GetAwaiter().GetResult();

    /// <summary>
    /// Format "N" gives 32 hex digits without hyphens; keeping the first 10 gives, for "reg", a
    /// 13-character name.
    /// </summary>
    private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..10];
}
