using FluentValidation;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Payment.Gateway;

namespace Peldevio.Gambling.Customers.Validators;

/// <summary>The account fields of a registration: e-mail, user name, password, currency, and the identity number for TRY.</summary>
public class RegisterCustomerValidator : AbstractValidator<RegisterDto>
{
    public RegisterCustomerValidator()
    {
        RuleLevelCascadeMode = CascadeMode.Stop;
        RuleFor(x => x.Email).NotEmpty().EmailAddress();
        RuleFor(x => x.UserName).NotEmpty();
        RuleFor(x => x.Password).NotEmpty().MinimumLength(CustomerRules.PasswordMinLength);
        RuleFor(x => x.Currency).NotEmpty();
        RuleFor(x => x.TC).NotEmpty().Must(IdentityNumbers.IsTurkishIdentityNumber).When(x => x.Currency == "TRY");
    }

    /// <summary>The services of the page that uses the validator.</summary>
    public IServiceProvider? ServiceProvider { get; set; }
}

/// <summary>The personal details of a profile: name, gender and a date of birth of an adult.</summary>
public class ProfileDetailsValidator : AbstractValidator<ProfileDto>
{
    public ProfileDetailsValidator()
    {
        RuleLevelCascadeMode = CascadeMode.Stop;
        RuleFor(x => x.FirstName).NotEmpty();
        RuleFor(x => x.LastName).NotEmpty();
        RuleFor(x => x.Gender).NotEmpty();
        RuleFor(x => x.BirthDay.Year).NotEmpty();
        RuleFor(x => x.BirthDay.Month).NotEmpty();
        RuleFor(x => x.BirthDay.Day).NotEmpty();
        RuleFor(x => x.BirthDay)
            .Must(b => b.ToDate() <= DateTime.Today.AddYears(-CustomerRules.MinimumAge))
            .When(x => x.BirthDay is { Year: > 0, Month: > 0, Day: > 0 });
    }

    /// <summary>The services of the page that uses the validator.</summary>
    public IServiceProvider? ServiceProvider { get; set; }
}

/// <summary>The address and phone of a profile.</summary>
public class ProfileAddressValidator : AbstractValidator<ProfileDto>
{
    public ProfileAddressValidator()
    {
        RuleLevelCascadeMode = CascadeMode.Stop;
        RuleFor(x => x.PhoneCode).NotEmpty();
        RuleFor(x => x.PhoneNumber).NotEmpty().Matches(@"^\d{4,15}$");
        RuleFor(x => x.Country).NotEmpty();
        RuleFor(x => x.CityName).NotEmpty();
        RuleFor(x => x.ZipCode).NotEmpty();
        RuleFor(x => x.Address).NotEmpty();
    }

    /// <summary>The services of the page that uses the validator.</summary>
    public IServiceProvider? ServiceProvider { get; set; }
}

/// <summary>A whole profile: its details and its address.</summary>
public class ProfileValidator : AbstractValidator<ProfileDto>
{
    public ProfileValidator()
    {
        Include(new ProfileDetailsValidator());
        Include(new ProfileAddressValidator());
    }
}

/// <summary>A sign-in: both fields given.</summary>
public class LoginValidator : AbstractValidator<LoginDto>
{
    public LoginValidator()
    {
        RuleFor(x => x.UserNameOrEmailAddress).NotEmpty();
        RuleFor(x => x.Password).NotEmpty();
    }
}

/// <summary>A request for a password-reset link: an e-mail address.</summary>
public class SendPasswordResetCodeValidator : AbstractValidator<SendPasswordResetCodeDto>
{
    public SendPasswordResetCodeValidator()
    {
        RuleLevelCascadeMode = CascadeMode.Stop;
        RuleFor(x => x.Email).NotEmpty().EmailAddress();
    }
}

/// <summary>A new password, typed twice.</summary>
public class ResetPasswordValidator : AbstractValidator<ResetPasswordDto>
{
    public ResetPasswordValidator()
    {
        RuleLevelCascadeMode = CascadeMode.Stop;
        RuleFor(x => x.Password).NotEmpty().MinimumLength(CustomerRules.PasswordMinLength);
        // Must rather than Equal: Equal's message would print the password.
        RuleFor(x => x.RePassword).NotEmpty().Must((x, rePassword) => rePassword == x.Password);
    }
}

/// <summary>A change of password: the current one, and a new one typed twice.</summary>
public class ChangePasswordValidator : AbstractValidator<ChangePasswordDto>
{
    public ChangePasswordValidator()
    {
        RuleLevelCascadeMode = CascadeMode.Stop;
        RuleFor(x => x.CurrentPassword).NotEmpty();
        RuleFor(x => x.Password).NotEmpty().MinimumLength(CustomerRules.PasswordMinLength)
            .Must((x, password) => password != x.CurrentPassword);
        RuleFor(x => x.RePassword).NotEmpty().Must((x, rePassword) => rePassword == x.Password);
    }
}

/// <summary>The limits the customer rules share.</summary>
internal static class CustomerRules
{
    public const int PasswordMinLength = 6;

    /// <summary>Players must be adults.</summary>
    public const int MinimumAge = 18;
}
