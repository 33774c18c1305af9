namespace Peldevio.Gambling.Customers.Dtos;

/// <summary>A player's personal details, address and account settings.</summary>
public record ProfileDto
{
    public string Email { get; set; } = string.Empty;

    public string FirstName { get; set; } = string.Empty;

    public string LastName { get; set; } = string.Empty;

    /// <summary>"M" or "F".</summary>
    public string Gender { get; set; } = string.Empty;

    public BirthDayDto BirthDay { get; set; } = new();

    public string PhoneCode { get; set; } = string.Empty;

    public string PhoneNumber { get; set; } = string.Empty;

    public bool PhoneNumberConfirmed { get; set; }

    public bool TwoFactorEnabled { get; set; }

    public string Country { get; set; } = string.Empty;

    public string CityName { get; set; } = string.Empty;

    public string ZipCode { get; set; } = string.Empty;

    public string Address { get; set; } = string.Empty;

    /// <summary>Months of self-exclusion; 0 when none.</summary>
    public int ExclusionPeriod { get; set; }

    /// <summary>The countries to choose from; sent only by the server.</summary>
    public List<CountryDto>? Countries { get; set; }
}

/// <summary>A new player's account, with the profile filled in full registration.</summary>
public record RegisterDto : ProfileDto
{
    public string UserName { get; set; } = string.Empty;

    public string Password { get; set; } = string.Empty;

    public string Currency { get; set; } = string.Empty;

    /// <summary>The Turkish identity number, required when the currency is TRY.</summary>
    public string TC { get; set; } = string.Empty;

    /// <summary>The currencies to choose from; sent only by the server (empty until it has).</summary>
    public List<string>? Currencies { get; set; } = [];
}

/// <summary>A date of birth entered as three choices; 0 means not chosen.</summary>
public class BirthDayDto
{
    public int Year { get; set; }

    public int Month { get; set; }

    public int Day { get; set; }

    /// <summary>The date, or null when a part is missing or the date does not exist.</summary>
    public DateTime? ToDate()
        => Year is >= 1 and <= 9999 && Month is >= 1 and <= 12 && Day >= 1 && Day <= DateTime.DaysInMonth(Year, Month)
            ? new DateTime(Year, Month, Day)
            : null;
}

/// <summary>A country and its telephone dialling code.</summary>
public class CountryDto
{
    public string Name { get; set; } = string.Empty;

    public string DialCode { get; set; } = string.Empty;
}
