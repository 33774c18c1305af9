/*
 * Drives the themed Blazor app through bUnit, against a shared in-process server fixture, to check
 * the player's money and account flows: deposits, withdrawals, payment result pages, profile,
 * two-factor, self-exclusion, password change, histories and referrals. The last theory checks the
 * validators directly. Most tests build their own ClientContext and a uniquely named player with
 * NewPlayerAsync, which registers over the server's HTTP API, optionally credits through the
 * fixture's Store, and signs in. UI steps go through OpenApp, then OpenMethod or OpenPayment, with
 * Fill changing inputs on the renderer's thread. Assertions read both the rendered markup and the
 * server's Store, which every test of the class shares, so unique names keep the accounts apart.
 */
using System.Net.Http.Json;
using Bunit;
using FluentValidation;
using Flurl.Http.Testing;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Customers.Validators;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;
using Peldevio.Gambling.Public.Themes.Garnotix;
using Peldevio.Payment.Gateway;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Users;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Tests;

/// <summary>
/// xUnit creates one ServerFixture for the whole class and passes it to the primary constructor, so
/// accounts made by one test stay in the Store for later tests.
/// </summary>
public class MoneyTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Every WaitForElement and WaitForAssertion in this class uses this 10-second limit.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    /// <summary>
    /// PaymentRules shows that ValidTc passes the identity-number rule and ValidCpf the Paygate
    /// document rule, while copies with the last digit changed are refused.
    /// </summary>
    private const string ValidTc = "10000000146", ValidCpf = "529.982.247-25";

    // J19: every provider view starts a cashier session, which takes no payment.
    [Theory]
    [InlineData("Bank transfer", null, new string[0])]
    [InlineData("Aninda Havale", null, new string[0])]
    [InlineData("Crypto (Coinpay)", null, new string[0])]
    [InlineData("Papara", "25", new[] { ValidTc })]
    [InlineData("Pix (Paygate)", null, new string[0])]
    [InlineData("Zero (voucher)", "25", new string[0])]
    public async Task A_deposit_sends_the_browser_to_the_cashier_and_credits_nothing(string method, string? amount, string[] fields)
    {
        using var client = new ClientContext(server);
        var name = await NewPlayerAsync(client);
        var app = OpenPayment(client, "Deposit", method, amount, fields);

        // Submit runs on the renderer's thread through InvokeAsync and is blocked on, so the
        // submit handler has started before the waits below begin.
        app.InvokeAsync(() => app.Find(".tjt-dialog form").Submit()).GetAwaiter().GetResult();

        var navigation = client.Services.GetRequiredService<NavigationManager>();
        // A successful deposit shows up as navigation to a /cashier/ URI rather than as a dialog
        // message.
        app.WaitForAssertion(() => Assert.Contains("/cashier/", navigation.Uri), Wait);
        // Assert.Single requires exactly one transaction, and it must be a pending credit.
        var deposit = Assert.Single(server.Store.FindAccount(name)!.Transactions);
        Assert.Equal((TransactionAction.Credit, TransactionStatus.Pending), (deposit.Action, deposit.Status));
        // The pending credit does not change the balance, which stays 0.
        Assert.Equal(0, server.Store.FindAccount(name)!.Balance);
    }

    // J20: every provider view with a withdrawal form.
    [Theory]
    [InlineData("Bank transfer", new string[0])]
    [InlineData("Aninda Havale", new[] { "TR120006200119000006672315" })]
    [InlineData("Crypto (Coinpay)", new[] { "bc1qwallet" })]
    [InlineData("Papara", new[] { ValidTc })]
    [InlineData("Pix (Paygate)", new[] { "pix@example.com", ValidCpf })]
    public async Task A_withdrawal_within_the_balance_becomes_pending(string method, string[] fields)
    {
        using var client = new ClientContext(server);
        var name = await NewPlayerAsync(client, credit: 120);
        var app = OpenPayment(client, "Withdrawal", method, null, fields);

        app.InvokeAsync(() => app.Find(".tjt-dialog form").Submit()).GetAwaiter().GetResult();

        app.WaitForAssertion(() => Assert.Contains("Your withdrawal request has been received", app.Find(".tjt-dialog").TextContent), Wait);
        var account = server.Store.FindAccount(name)!;
        // No amount is typed, so the form's own amount is submitted: 50 of the 120 credited moves
        // to LockedMoney, which leaves a balance of 120 − 50 = 70.
        Assert.Equal((70m, 50m), (account.Balance, account.LockedMoney));
    }

    [Fact]
    public async Task A_pix_withdrawal_sends_the_account_and_the_document_number_under_their_own_names()
    {
        // With AllowRealHttp, Flurl calls still reach the server, but HttpTest records them so
        // that ShouldHaveCalled can inspect the query string of the real withdrawal request.
        using var http = new HttpTest();
        http.AllowRealHttp();
        using var client = new ClientContext(server);
        await NewPlayerAsync(client, credit: 120);
        var app = OpenPayment(client, "Withdrawal", "Pix (Paygate)", null, new[] { "pix@example.com", ValidCpf });

        app.InvokeAsync(() => app.Find(".tjt-dialog form").Submit()).GetAwaiter().GetResult();

        app.WaitForAssertion(() => Assert.Contains("Your withdrawal request has been received", app.Find(".tjt-dialog").TextContent), Wait);
        // The account and the document must travel as AccountNumber and DocumentNumber, and no
        // PaymentMethod parameter may be sent at all.
        http.ShouldHaveCalled("*/payments/gateway/withdraw*")
            .WithQueryParam("AccountNumber", "pix@example.com")
            .WithQueryParam("DocumentNumber", ValidCpf)
            .WithoutQueryParam("PaymentMethod");
    }

    [Theory]
    [InlineData(false, null)]   // the method's minimum (50) is above the balance (0): nothing opens
    [InlineData(true, "300")]   // demo has 250 of real money and 100 of bonus money
    public async Task A_withdrawal_above_the_balance_is_refused_before_any_request(bool demo, string? amount)
    {
        using var client = new ClientContext(server);
        // The demo case uses the seeded account instead of a new player, so it has to sign in
        // explicitly.
        var name = demo ? "demo" : await NewPlayerAsync(client);
        if (demo) await client.SignInAsync(name, "Demo1234!");
        var app = OpenMethod(OpenApp(client), "Withdrawal", "Bank transfer");

        // When no amount is given, the refusal must come as soon as the method is picked, so there
        // is no form to submit.
        if (amount != null)
        {
            app.WaitForElement(".tjt-dialog input[type=number]", Wait).Input(amount);
            app.Find(".tjt-dialog form").Submit();
        }

        app.WaitForAssertion(() => Assert.Contains("Insufficient balance.", app.Find(".tjt-notifications").TextContent), Wait);
        // A form is present only in the demo case: after a refused submit the dialog stays open,
        // while for the empty player no form ever opens.
        Assert.Equal(amount != null, app.FindAll(".tjt-dialog form").Count == 1);
        // A LockedMoney of 0 shows that the refusal happened before anything reached the Store.
        Assert.Equal(0, server.Store.FindAccount(name)!.LockedMoney);
    }

    // J21
    [Theory]
    [InlineData("/payment/complete", "Your deposit was successful.")]
    [InlineData("/en/profile/confirmdeposit", "Your deposit was successful.")]
    [InlineData("/payment/cancel/ABC123", "Your payment was cancelled.")]
    [InlineData("/en/profile/canceldeposit", "Your payment was cancelled.")]
    [InlineData("/payment/return/ABC123", "If you have any questions about your purchase")]
    public void A_payment_result_page_greets_the_player_with_an_animated_icon(string route, string text)
    {
        using var client = new ClientContext(server);

        // These result pages are opened by a client with no signed-in player.
        var app = OpenApp(client, route);

        app.WaitForAssertion(() =>
        {
            Assert.Contains(text, app.Find("main").TextContent);
            // The animate__rubberBand class is what marks the icon as animated.
            Assert.NotNull(app.Find("main .animate__rubberBand"));
        }, Wait);
    }

    // J22
    [Fact]
    public async Task The_fill_profile_dialog_saves_the_details_and_the_address()
    {
        using var client = new ClientContext(server);
        var name = await NewPlayerAsync(client);
        // The first name is set in the Store before the dialog opens, so the wait on the prefilled
        // value of Ada proves the dialog loads the saved profile.
        server.Store.FindAccount(name)!.Profile.FirstName = "Ada";
        var app = OpenApp(client);
        // The dialog is shown through IDialogService directly, and its Result task completes when
        // the dialog closes.
        var dialog = await app.InvokeAsync(() => client.Services.GetRequiredService<IDialogService>().Show<FillProfileModal>());

        app.WaitForElement(".tjt-dialog input.form-input[value=Ada]", Wait);
        // The index picks the n-th match: the second text input takes the last name, and the
        // selects in order take gender, year, month and day.
        Fill(app, ".tjt-dialog input.form-input", "Lovelace", 1);
        Fill(app, ".tjt-dialog select", "F");
        Fill(app, ".tjt-dialog select", "1990", 1);
        Fill(app, ".tjt-dialog select", "5", 2);
        Fill(app, ".tjt-dialog select", "17", 3);
        // Submitting the first form moves the dialog to an address step, detected by its tel
        // input.
        app.Find(".tjt-dialog form").Submit();
        app.WaitForElement(".tjt-dialog input[type=tel]", Wait);
        Fill(app, ".tjt-dialog select", "44");
        Fill(app, ".tjt-dialog input[type=tel]", "7700900321");
        Fill(app, ".tjt-dialog select", "United Kingdom", 1);
        Fill(app, ".tjt-dialog input.form-input:not([type=tel])", "London");
        Fill(app, ".tjt-dialog input.form-input:not([type=tel])", "N1 9GU", 1);
        Fill(app, ".tjt-dialog input.form-input:not([type=tel])", "1 High Street", 2);
        // [^1] submits the last form in the dialog, which is the address step.
        app.FindAll(".tjt-dialog form")[^1].Submit();

        // Result data of true is what the dialog reports after saving.
        Assert.Equal(true, (await dialog.Result.WaitAsync(Wait)).Data);
        var profile = server.Store.FindAccount(name)!.Profile;
        Assert.Equal(("Lovelace", 1990, "44", "7700900321", "London"), (profile.LastName, profile.BirthDay.Year, profile.PhoneCode, profile.PhoneNumber, profile.CityName));
    }

    // J23
    [Fact]
    public async Task Two_factor_is_turned_on_with_the_code_sent_to_the_phone()
    {
        using var client = new ClientContext(server);
        var name = await NewPlayerAsync(client);
        var app = OpenApp(client, "/profile/account");

        // Ticking the checkbox reveals the phone fields that the next wait looks for.
        app.WaitForElement("section input[type=checkbox]", Wait).Change(true);
        app.WaitForElement("section input[type=tel]", Wait);
        Fill(app, "section input[type=tel]", "7700900555");
        app.Find("#PhoneCode").Click();
        // PhoneCode is a custom select: it is clicked open, then the item containing 44 is chosen.
        app.WaitForElement(".tjt-select-item:contains('44')", Wait).Click();
        app.Find("section button:contains('Send code')").Click();
        app.WaitForElement(".tjt-dialog input", Wait);
        // The code is read from the account's Codes in the Store under "phone:" + code + space +
        // number, in place of a phone message.
        Fill(app, ".tjt-dialog input", server.Store.FindAccount(name)!.Codes["phone:44 7700900555"]);
        app.Find(".tjt-dialog button:contains('Verify')").Click();

        app.WaitForAssertion(() => Assert.Contains("Two-factor authentication has been enabled", app.Find("main").TextContent), Wait);
        var profile = server.Store.FindAccount(name)!.Profile;
        Assert.True(profile.TwoFactorEnabled && profile.PhoneNumberConfirmed);
    }

    [Fact]
    public async Task Self_exclusion_signs_the_player_out_and_bars_signing_in()
    {
        using var client = new ClientContext(server);
        var name = await NewPlayerAsync(client);
        var app = OpenApp(client, "/profile/account");

        app.WaitForElement(".tjt-select button", Wait).Click();
        app.WaitForElement(".tjt-select-item:contains('3 Month Period')", Wait).Click();
        app.Find("button:contains('Save')").Click();

        // The sign-out is checked on the client's own ICurrentUser.
        app.WaitForAssertion(() => Assert.False(client.Services.GetRequiredService<ICurrentUser>().IsAuthenticated), Wait);
        Assert.NotNull(server.Store.FindAccount(name)!.ExcludedUntil);
        // ThrowsAnyAsync accepts any exception type from the barred sign-in.
        await Assert.ThrowsAnyAsync<Exception>(() => client.SignInAsync(name, "Secret123"));
    }

    // J24
    [Theory]
    [InlineData("Secret123", "Successfully updated password")]
    [InlineData("Wrong123", "The current password is wrong.")]
    public async Task Changing_the_password_needs_the_current_one(string current, string notification)
    {
        using var client = new ClientContext(server);
        var name = await NewPlayerAsync(client);
        var app = OpenApp(client, "/profile/change-password");

        app.WaitForElement("form input[type=password]", Wait);
        Fill(app, "form input[type=password]", current);
        Fill(app, "form input[type=password]", "Changed1!", 1);
        Fill(app, "form input[type=password]", "Changed1!", 2);
        app.Find("form").Submit();

        app.WaitForAssertion(() =>
        {
            Assert.Contains(notification, app.Find(".tjt-notifications").TextContent);
            // Both the accepted and the refused change must leave every password input empty.
            Assert.All(app.FindAll("form input[type=password]"), input => Assert.Equal("", input.GetAttribute("value") ?? ""));
        }, Wait);
        // Record.ExceptionAsync yields null when the sign-in succeeds, so the new password works
        // only in the case where the current one was right.
        var changed = Record.ExceptionAsync(() => client.SignInAsync(name, "Changed1!"));
        Assert.Equal(current == "Secret123", await changed == null);
    }

    // J25
    [Fact]
    public async Task The_game_history_pages_through_the_bets()
    {
        using var client = new ClientContext(server);
        await client.SignInAsync("demo", "Demo1234!");
        var app = OpenApp(client, "/profile/game-history");

        // The seeded demo account has 14 bets, which the pager shows 10 at a time.
        app.WaitForAssertion(() => Assert.Contains("1-10 of 14", app.Find("main").TextContent), Wait);
        Assert.Contains("Basketball: Lakers - Celtics", app.Find("main").TextContent);
        app.Find("main button:contains('Next')").Click();

        // The pager shows the new range at once; the bets follow when the page has loaded.
        app.WaitForAssertion(() =>
        {
            Assert.Contains("11-14 of 14", app.Find("main").TextContent);
            Assert.Contains("Sweet Bonanza", app.Find("main").TextContent);
            Assert.DoesNotContain("Basketball: Lakers - Celtics", app.Find("main").TextContent);
        }, Wait);
    }

    // J26
    [Fact]
    public async Task The_transaction_history_shows_a_new_withdrawal_with_the_methods_icon()
    {
        using var client = new ClientContext(server);
        var name = await NewPlayerAsync(client, credit: 80);
        // A pending debit of 30 with the icon zero.png is put straight into the Store, without
        // going through the UI.
        server.Store.FindAccount(name)!.AddTransaction(TransactionAction.Debit, TransactionStatus.Pending, 30, "zero.png");
        var app = OpenApp(client, "/profile/banking-history");

        app.WaitForAssertion(() => Assert.Contains("Withdrawal", app.Find("main").TextContent), Wait);
        Assert.Contains("30.00 EUR", app.Find("main").TextContent);
        // The icon name is turned into a full URL under the client's base address and /img/.
        Assert.Contains("background-image: url('http://localhost/img/zero.png')", app.Find("main").InnerHtml);
    }

    // J27
    [Fact]
    public async Task The_bonus_history_lists_the_bonuses_with_their_wagering()
    {
        using var client = new ClientContext(server);
        await client.SignInAsync("demo", "Demo1234!");
        var app = OpenApp(client, "/profile/bonus-history");

        app.WaitForAssertion(() =>
        {
            var text = app.Find("main").TextContent;
            // All four strings must appear for the demo account's seeded bonuses, including the
            // wagering figures.
            foreach (var expected in new[] { "Casino welcome bonus", "Sports welcome bonus", "x 35.00", "3,500.00 EUR" })
                Assert.Contains(expected, text);
        }, Wait);
    }

    // J28
    [Fact]
    public async Task A_player_who_registered_from_the_referral_link_is_listed_as_a_friend()
    {
        using var client = new ClientContext(server);
        var name = await NewPlayerAsync(client, credit: 50);
        var friend = Unique("friend");
        using (var browser = server.CreateClient())
        {
            // The visit with ?btag and the registration share one HttpClient, so the second
            // request follows the first as a single browser's would.
            await browser.GetAsync($"/?btag={name}");
            (await browser.PostAsJsonAsync("api/auth/register", Account(friend))).EnsureSuccessStatusCode();
        }
        // Two separate credits give the friend two deposit entries.
        server.Store.Credit(friend, 30);
        server.Store.Credit(friend, 20);

        var app = OpenApp(client, "/profile/refer-friends");

        app.WaitForAssertion(() => Assert.Contains(friend, app.Find("main").TextContent), Wait);
        // The player's own link appears because the player has a deposit of 50; compare the next
        // test, where a player without a deposit gets no link.
        Assert.Contains($"?btag={name}", app.Find("main").TextContent);
        // Each deposit is its own entry, oldest first.
        Assert.Matches(@"1\s*30\.00 EUR\s*2\s*20\.00 EUR", app.Find(".friend-deposit").TextContent);
    }

    [Fact]
    public async Task A_player_without_a_deposit_gets_no_referral_link()
    {
        using var client = new ClientContext(server);
        // No credit is given, so this player has no deposit.
        await NewPlayerAsync(client);
        var app = OpenApp(client, "/profile/refer-friends");

        app.WaitForAssertion(() => Assert.Contains("once you have made your first deposit", app.Find("main").TextContent), Wait);
        Assert.DoesNotContain("btag", app.Find("main").TextContent);
    }

    /// <summary>
    /// Each row holds a validator, a model, and the property name of the first expected error, or
    /// null when the model must pass. In the withdraw rows, an amount above the last constructor
    /// argument is refused: with 40, an Amount of 50 fails, while 40 passes and the AccountNumber
    /// rule fails instead.
    /// </summary>
    public static TheoryData<IValidator, object, string?> PaymentRules() => new()
    {
        { new AmountInputValidator(10, 100), new AmountInput(), "Amount" },
        { new AmountInputValidator(10, 100), new AmountInput { Amount = 9 }, "Amount" },
        { new AmountInputValidator(10, 100), new AmountInput { Amount = 101 }, "Amount" },
        { new AmountInputValidator(10, 100), new AmountInput { Amount = 100 }, null },
        { new AnindaValidator(10, 100, PaymentAction.Withdraw, 40), new Aninda { Amount = 50, AccountNumber = "TR1" }, "Amount" },
        { new AnindaValidator(10, 100, PaymentAction.Withdraw, 40), new Aninda { Amount = 40 }, "AccountNumber" },
        { new AnindaValidator(10, 100, PaymentAction.Deposit, 0), new Aninda { Amount = 50 }, null },
        { new CoinpayValidator(10, 100, PaymentAction.Deposit, 0), new Coinpay { Amount = 50 }, "Name" },
        { new CoinpayValidator(10, 100, PaymentAction.Withdraw, 80), new Coinpay { Amount = 50, Name = "BTC" }, "Address" },
        { new IdentityPaymentInputValidator(true, 10, 100, PaymentAction.Deposit, 0), new IdentityPaymentInput { Amount = 50, IdentityNumber = "10000000147" }, "IdentityNumber" },
        { new IdentityPaymentInputValidator(true, 10, 100, PaymentAction.Deposit, 0), new IdentityPaymentInput { Amount = 50, IdentityNumber = ValidTc }, null },
        { new IdentityPaymentInputValidator(false, 10, 100, PaymentAction.Deposit, 0), new IdentityPaymentInput { Amount = 50 }, null },
        { new PaygateValidator(10, 100, PaymentAction.Withdraw, 80), new Paygate { Amount = 50, DocumentNumber = ValidCpf }, "AccountNumber" },
        { new PaygateValidator(10, 100, PaymentAction.Withdraw, 80), new Paygate { Amount = 50, AccountNumber = "pix", DocumentNumber = "529.982.247-24" }, "DocumentNumber" },
        { new PaygateValidator(10, 100, PaymentAction.Withdraw, 80), new Paygate { Amount = 50, AccountNumber = "pix", DocumentNumber = ValidCpf }, null },
        { new PaygateValidator(10, 100, PaymentAction.Deposit, 0), new Paygate { Amount = 50 }, null },
        { new ChangePasswordValidator(), Passwords("Secret1", "Secret2", "Secret3"), "RePassword" },
        { new ChangePasswordValidator(), Passwords("Secret1", "Secret1", "Secret1"), "Password" },
        { new ChangePasswordValidator(), Passwords("Secret1", "Short", "Short"), "Password" },
        { new ChangePasswordValidator(), Passwords("Secret1", "Secret2", "Secret2"), null },
        { new ProfileValidator(), Profile() with { CityName = "" }, "CityName" },
        { new ProfileValidator(), Profile(), null },
    };

    [Theory]
    [MemberData(nameof(PaymentRules))]
    public void The_payment_and_account_rules_refuse_the_field_in_error(IValidator validator, object model, string? refusedField)
    {
        // Going through the non-generic IValidator with a ValidationContext<object> lets one
        // theory hold validators for different model types.
        var errors = validator.Validate(new ValidationContext<object>(model)).Errors;

        // Only the first error's property is compared, so when several rules fail, the order of
        // the rules decides the expected field.
        Assert.Equal(refusedField, errors.FirstOrDefault()?.PropertyName);
    }

    private static ChangePasswordDto Passwords(string current, string password, string rePassword) =>
        new() { CurrentPassword = current, Password = password, RePassword = rePassword };

    /// <summary>
    /// A valid baseline profile: the rows copy it with `with` and change one field, as with an
    /// empty CityName.
    /// </summary>
    private static ProfileDto Profile() => new()
    {
        FirstName = "Ada", LastName = "Lovelace", Gender = "F", BirthDay = new BirthDayDto { Year = 1990, Month = 5, Day = 17 },
        PhoneCode = "44", PhoneNumber = "7700900123", Country = "United Kingdom", CityName = "London", ZipCode = "N1 9GU", Address = "1 High Street"
    };

    /// <summary>
    /// Every player gets the password Secret123 and the currency EUR, which the sign-ins and the
    /// EUR amounts on the pages rely on.
    /// </summary>
    private static RegisterDto Account(string name) =>
        new() { Email = $"{name}@example.com", UserName = name, Password = "Secret123", Currency = "EUR" };

    /// <summary>Registers a EUR player of the test's own, credits it if asked (as only a test may), and signs it in.</summary>
    private async Task<string> NewPlayerAsync(ClientContext client, decimal credit = 0)
    {
        var name = Unique("money");
        using (var http = server.CreateClient())
            (await http.PostAsJsonAsync("api/auth/register", Account(name))).EnsureSuccessStatusCode();
        // Credit is given only for positive values, so the default of 0 leaves the account empty.
        if (credit > 0)
            server.Store.Credit(name, credit);
        await client.SignInAsync(name, "Secret123");
        return name;
    }

    private static IRenderedComponent<App> OpenApp(ClientContext client, string route = "/")
    {
        var app = client.Render<App>();
        client.Services.GetRequiredService<NavigationManager>().NavigateTo(route);
        // Waiting for this header button shows the layout has rendered; it is also the button
        // OpenMethod clicks to open the drawer.
        app.WaitForElement("header button.text-primary", Wait);
        return app;
    }

    /// <summary>Opens the payment dialog from the drawer (Deposit or Withdrawal), picks the method and fills its form.</summary>
    private static IRenderedComponent<App> OpenPayment(ClientContext client, string action, string method, string? amount, string[] fields)
    {
        var app = OpenMethod(OpenApp(client), action, method);
        app.WaitForElement(".tjt-dialog form", Wait);
        if (amount != null)
            app.InvokeAsync(() => app.Find(".tjt-dialog input[type=number]").Input(amount)).GetAwaiter().GetResult();
        // The extra fields fill the dialog's non-number inputs in order, one value per index.
        for (var i = 0; i < fields.Length; i++)
            Fill(app, ".tjt-dialog input:not([type=number])", fields[i], i);
        return app;
    }

    /// <summary>Opens the payment dialog from the drawer's Deposit or Withdrawal button and clicks the method.</summary>
    private static IRenderedComponent<App> OpenMethod(IRenderedComponent<App> app, string action, string method)
    {
        app.Find("header button.text-primary").Click();
        app.WaitForElement($"aside.tjt-drawer button:contains('{action}')", Wait).Click();
        app.WaitForElement($".tjt-dialog button:contains('{method}')", Wait).Click();
        return app;
    }

    /// <summary>Changes the value of the <paramref name="index"/>th element the selector finds, found afresh on the renderer's thread.</summary>
    private static void Fill(IRenderedComponent<App> app, string selector, string value, int index = 0) =>
        app.InvokeAsync(() => app.FindAll(selector)[index].Change(value)).GetAwaiter().GetResult();

    /// <summary>
    /// Adds the first 10 hex digits of a new Guid, so "money" becomes something like "money"
    /// followed by 10 characters, unique within the shared Store.
    /// </summary>
    private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..10];
}
