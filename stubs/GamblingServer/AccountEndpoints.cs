// Stand-in for the product's backend: sign-up, sign-in (with the SMS code step), e-mail and password links, and the
// player's account (profile, self-exclusion, phone check, two-factor, password). Codes and links go to the server log.
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Customers.Write;
using Peldevio.Gambling.Dtos;

namespace GamblingServer;

/// <summary>api/auth/* and customers/*.</summary>
public static partial class AccountEndpoints
{
    /// <summary>The cookie that keeps the user name of a referral link (?btag=).</summary>
    public const string ReferrerCookie = "btag";

    private static readonly OperationResult<bool> Done = new() { Result = true };

    public static void MapAccountEndpoints(this WebApplication app)
    {
        var auth = app.MapGroup("/api/auth");
        auth.MapPost("/login", Login);
        auth.MapPost("/verify-phone", LoginWithCode);
        auth.MapPost("/register", (RegisterDto input, string? returnUrl, HttpContext context, GamblingStore store, TokenService tokens) =>
            Register(input, returnUrl, false, context, store, tokens));
        auth.MapPost("/full-register", (RegisterDto input, string? returnUrl, HttpContext context, GamblingStore store, TokenService tokens) =>
            Register(input, returnUrl, true, context, store, tokens));
        auth.MapPost("/logout", (HttpContext context, GamblingStore store) =>
        {
            if (context.BearerToken() is { Length: > 0 } token)
                store.SignOut(token);
            return Results.Json(true);
        });
        auth.MapPost("/confirm-email", ConfirmEmail);
        auth.MapPost("/send-password-reset-link", SendResetLink);
        auth.MapPost("/reset-password", ResetPassword);

        app.MapGet("/api/customers/get-register", (GamblingStore store) =>
            new RegisterDto { Currencies = store.Site.Currencies, Countries = store.Site.Countries });

        var api = app.MapGroup("/api/customers").RequirePlayer();
        api.MapGet("/get-profile", GetProfile);
        api.MapPost("/update-profile", UpdateProfile);

        var customers = app.MapGroup("/customers").RequirePlayer();
        customers.MapGet("/get-profile", GetProfile);
        customers.MapPost("/update-self-exclusion", UpdateSelfExclusion);
        customers.MapPost("/check-phone/{phone}", CheckPhone);
        customers.MapPost("/enable-tfa/{enabled}", EnableTwoFactor);
        customers.MapPost("/verify-phone/{code}/{phone}", VerifyPhone);
        customers.MapPost("/change-password", ChangePassword);
    }

    private static IResult Login(LoginDto input, string? returnUrl, GamblingStore store, TokenService tokens)
    {
        var account = store.FindAccount(input.UserNameOrEmailAddress);
        if (account is null || !Passwords.Verify(input.Password, account.PasswordHash))
            return Refusal.Of("Invalid user name or password.");
        if (account.ExcludedUntil > DateTime.UtcNow)
            return Refusal.Of($"This account is self-excluded until {account.ExcludedUntil:yyyy-MM-dd}.", status: StatusCodes.Status403Forbidden);
        if (!account.Profile.TwoFactorEnabled || !account.Profile.PhoneNumberConfirmed)
            return Results.Json(new LoginStateResultDto { AccessToken = tokens.Issue(account), ReturnUrl = returnUrl });

        var code = NewCode();
        lock (store.Sync) account.Codes["login"] = code;
        store.Deliver($"{account.Profile.PhoneCode} {account.Profile.PhoneNumber}", $"Your sign-in code is {code}.");
        return Results.Json(new LoginStateResultDto { RequiresVerification = true, ReturnUrl = returnUrl });
    }

    /// <summary>The second step of a two-factor sign-in: password again, and the code sent by SMS.</summary>
    private static IResult LoginWithCode(LoginTwoFactorDto input, string? returnUrl, GamblingStore store, TokenService tokens)
    {
        var account = store.FindAccount(input.UserNameOrEmailAddress);
        if (account is null || !Passwords.Verify(input.Password, account.PasswordHash))
            return Refusal.Of("Invalid user name or password.");
        if (!UseCode(store, account, "login", input.Code))
            return Refusal.Of("The code is not valid.", "code");
        return Results.Json(new LoginStateResultDto { AccessToken = tokens.Issue(account), ReturnUrl = returnUrl });
    }

    /// <summary>Quick (<paramref name="full"/> false) or full sign-up; the new player is signed in at once.</summary>
    private static IResult Register(RegisterDto input, string? returnUrl, bool full, HttpContext context, GamblingStore store, TokenService tokens)
    {
        var problem = RegisterProblem(input, full, store);
        if (problem is not null)
            return Refusal.Of(problem.Value.message, problem.Value.member);

        var account = new Account
        {
            UserName = input.UserName.Trim(), Email = input.Email.Trim(), Currency = input.Currency,
            PasswordHash = Passwords.Hash(input.Password),
            ReferredBy = store.FindAccount(context.Request.Cookies[ReferrerCookie])?.UserName,
            Profile = GamblingStore.Clone<ProfileDto>(input) with
            {
                Email = input.Email.Trim(), PhoneNumberConfirmed = false, TwoFactorEnabled = false, ExclusionPeriod = 0, Countries = null
            }
        };
        lock (store.Sync)
        {
            if (store.FindAccount(account.UserName) is not null || store.FindAccount(account.Email) is not null)
                return Refusal.Of("The user name or e-mail address is already taken.", "userName");
            store.AddAccount(account);
            account.Codes["email"] = NewToken();
        }
        store.Deliver(account.Email, $"Confirm your e-mail address: {context.Origin()}/auth/confirm-email?UserId={account.Id}&Token={account.Codes["email"]}");
        return Results.Json(new LoginStateResultDto { AccessToken = tokens.Issue(account), ReturnUrl = returnUrl });
    }

    private static (string message, string member)? RegisterProblem(RegisterDto input, bool full, GamblingStore store)
    {
        if (!UserNameRule().IsMatch(input.UserName ?? ""))
            return ("The user name must have 3 to 20 letters, digits or underscores.", "userName");
        if (!MailAddress.TryCreate(input.Email, out _))
            return ("The e-mail address is not valid.", "email");
        if (store.FindAccount(input.UserName) is not null)
            return ($"The user name '{input.UserName}' is already taken.", "userName");
        if (store.FindAccount(input.Email) is not null)
            return ($"The e-mail address '{input.Email}' is already registered.", "email");
        if (input.Password is not { Length: >= 6 })
            return ("The password must have at least 6 characters.", "password");
        if (!store.Site.Currencies.Contains(input.Currency))
            return ("Choose one of the currencies offered.", "currency");
        if (input.Currency == "TRY" && !IdentityRule().IsMatch(input.TC ?? ""))
            return ("The TC identity number must have 11 digits.", "tc");
        if (!full)
            return null;
        if (string.IsNullOrWhiteSpace(input.FirstName) || string.IsNullOrWhiteSpace(input.LastName))
            return ("Enter your first and last name.", "firstName");
        if (input.BirthDay.ToDate() is not { } born || born > DateTime.UtcNow.AddYears(-18))
            return ("Players must be 18 or older.", "birthDay");
        if (string.IsNullOrWhiteSpace(input.PhoneCode) || !PhoneRule().IsMatch(input.PhoneNumber ?? ""))
            return ("The phone number must have 6 to 15 digits.", "phoneNumber");
        return null;
    }

    private static IResult ConfirmEmail(ConfirmEmailDto input, GamblingStore store)
    {
        var account = input.UserId is { } id ? store.FindAccount(id) : null;
        if (account is null || !UseCode(store, account, "email", input.Token))
            return Refusal.Of("The confirmation link is not valid or was already used.");
        lock (store.Sync) account.EmailConfirmed = true;
        return Results.Json(Done);
    }

    /// <summary>Sends a reset link when the address belongs to an account; the answer is the same either way.</summary>
    private static IResult SendResetLink(SendPasswordResetCodeDto input, HttpContext context, GamblingStore store)
    {
        if (store.FindAccount(input.Email) is { } account && string.Equals(account.Email, input.Email, StringComparison.OrdinalIgnoreCase))
        {
            var token = NewToken();
            lock (store.Sync) account.Codes["reset"] = token;
            store.Deliver(account.Email, $"Reset your password: {context.Origin()}/auth/reset-password?UserId={account.Id}&ResetToken={token}");
        }
        return Results.Json(Done);
    }

    private static IResult ResetPassword(ResetPasswordDto input, GamblingStore store)
    {
        if (PasswordProblem(input.Password, input.RePassword) is { } problem)
            return Refusal.Of(problem, "password");
        var account = input.UserId is { } id ? store.FindAccount(id) : null;
        if (account is null || !UseCode(store, account, "reset", input.ResetToken))
            return Refusal.Of("The reset link is not valid or was already used.");
        lock (store.Sync) account.PasswordHash = Passwords.Hash(input.Password);
        return Results.Json(Done);
    }

    private static ProfileDto GetProfile(HttpContext context, GamblingStore store)
    {
        var account = context.Player();
        lock (store.Sync)
            return GamblingStore.Clone(account.Profile) with { Email = account.Email, Countries = store.Site.Countries };
    }

    /// <summary>Personal details and address; a changed phone number has to be confirmed again.</summary>
    private static IResult UpdateProfile(UpdateCustomerDto input, HttpContext context, GamblingStore store)
    {
        var account = context.Player();
        var p = input.Profile;
        lock (store.Sync)
        {
            var phoneChanged = p.PhoneCode != account.Profile.PhoneCode || p.PhoneNumber != account.Profile.PhoneNumber;
            account.Profile = account.Profile with
            {
                FirstName = p.FirstName, LastName = p.LastName, Gender = p.Gender, BirthDay = p.BirthDay, PhoneCode = p.PhoneCode,
                PhoneNumber = p.PhoneNumber, Country = p.Country, CityName = p.CityName, ZipCode = p.ZipCode, Address = p.Address,
                PhoneNumberConfirmed = account.Profile.PhoneNumberConfirmed && !phoneChanged,
                TwoFactorEnabled = account.Profile.TwoFactorEnabled && !phoneChanged
            };
        }
        return Results.Json(true);
    }

    /// <summary>Self-exclusion for the given number of months (0 lifts it); an excluded player cannot sign in.</summary>
    private static IResult UpdateSelfExclusion(ExclusionInput input, HttpContext context, GamblingStore store)
    {
        if (input.ExclusionPeriod is < 0 or > 120)
            return Refusal.Of("Choose an exclusion period of up to 120 months.", "exclusionPeriod");
        var account = context.Player();
        lock (store.Sync)
        {
            account.Profile.ExclusionPeriod = input.ExclusionPeriod;
            account.ExcludedUntil = input.ExclusionPeriod > 0 ? DateTime.UtcNow.AddMonths(input.ExclusionPeriod) : null;
        }
        return Results.Json(true);
    }

    /// <summary>Sends a code to the phone ("{code} {number}") that the player wants to confirm.</summary>
    private static IResult CheckPhone(string phone, HttpContext context, GamblingStore store)
    {
        var code = NewCode();
        lock (store.Sync) context.Player().Codes["phone:" + phone] = code;
        store.Deliver(phone, $"Your verification code is {code}.");
        return Results.Json(true);
    }

    private static IResult EnableTwoFactor(bool enabled, HttpContext context, GamblingStore store)
    {
        var account = context.Player();
        if (enabled && !account.Profile.PhoneNumberConfirmed)
            return Refusal.Of("Confirm your phone number first.", "phoneNumber");
        lock (store.Sync) account.Profile.TwoFactorEnabled = enabled;
        return Results.Json(true);
    }

    /// <summary>Confirms the phone with the code sent to it, and turns two-factor sign-in on.</summary>
    private static IResult VerifyPhone(string code, string phone, HttpContext context, GamblingStore store)
    {
        var account = context.Player();
        if (!UseCode(store, account, "phone:" + phone, code))
            return Refusal.Of("The code is not valid.", "code");
        var parts = phone.Split(' ', 2, StringSplitOptions.TrimEntries);
        lock (store.Sync)
            account.Profile = account.Profile with
            {
                PhoneCode = parts.Length == 2 ? parts[0] : account.Profile.PhoneCode, PhoneNumber = parts[^1],
                PhoneNumberConfirmed = true, TwoFactorEnabled = true
            };
        return Results.Json(true);
    }

    private static IResult ChangePassword(ChangePasswordDto input, HttpContext context, GamblingStore store)
    {
        var account = context.Player();
        if (!Passwords.Verify(input.CurrentPassword, account.PasswordHash))
            return Refusal.Of("The current password is wrong.", "currentPassword");
        if (PasswordProblem(input.Password, input.RePassword) is { } problem)
            return Refusal.Of(problem, "password");
        lock (store.Sync) account.PasswordHash = Passwords.Hash(input.Password);
        return Results.Json(true);
    }

    private static string? PasswordProblem(string password, string rePassword) =>
        password is not { Length: >= 6 } ? "The password must have at least 6 characters."
        : password != rePassword ? "The passwords do not match."
        : null;

    /// <summary>Whether <paramref name="value"/> is the code kept under <paramref name="purpose"/>; a code works once.</summary>
    private static bool UseCode(GamblingStore store, Account account, string purpose, string? value)
    {
        lock (store.Sync)
            return !string.IsNullOrEmpty(value) && account.Codes.TryGetValue(purpose, out var kept)
                                                && CryptographicOperations.FixedTimeEquals(System.Text.Encoding.UTF8.GetBytes(kept), System.Text.Encoding.UTF8.GetBytes(value))
                                                && account.Codes.Remove(purpose);
    }

    private static string NewCode() => RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");

    private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16));

    [GeneratedRegex(@"^\w{3,20}$")]
    private static partial Regex UserNameRule();

    [GeneratedRegex(@"^\d{11}$")]
    private static partial Regex IdentityRule();

    [GeneratedRegex(@"^\d{6,15}$")]
    private static partial Regex PhoneRule();

    /// <summary>The body of customers/update-self-exclusion.</summary>
    private record ExclusionInput(int ExclusionPeriod);
}
