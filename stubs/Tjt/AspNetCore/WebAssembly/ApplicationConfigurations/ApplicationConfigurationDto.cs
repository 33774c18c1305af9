// Stand-in for the in-house framework (Tjt): the application configuration the server sends (GET api/application-configuration).
using Tjt.AspNetCore.WebAssembly.Localization;

namespace Tjt.AspNetCore.WebAssembly.ApplicationConfigurations;

/// <summary>Current user, auth token, settings, texts, languages and tenant, as the server answers them.</summary>
public class ApplicationConfigurationDto
{
    public CurrentUserDto CurrentUser { get; set; } = new();

    public AuthDto Auth { get; set; } = new();

    public SettingDto Setting { get; set; } = new();

    public LocalizationDto Localization { get; set; } = new();

    public CurrentTenantDto CurrentTenant { get; set; } = new();
}

/// <summary>The signed-in user, or an anonymous one.</summary>
public class CurrentUserDto
{
    public bool IsAuthenticated { get; set; }

    public string? Id { get; set; }

    public string? UserName { get; set; }

    public string? Email { get; set; }

    public string[] Roles { get; set; } = [];
}

/// <summary>The bearer token the request carried, echoed back.</summary>
public class AuthDto
{
    public string? Token { get; set; }
}

/// <summary>Setting values by name (CdnUrl, Logo, GoogleAnalyticsEnabled...).</summary>
public class SettingDto
{
    public Dictionary<string, string?> Values { get; set; } = new();
}

/// <summary>Texts by resource name and key, and the languages on offer.</summary>
public class LocalizationDto
{
    public Dictionary<string, Dictionary<string, string>> Values { get; set; } = new();

    public List<LanguageDto> Languages { get; set; } = new();

    public LanguageDto? CurrentCulture { get; set; }
}

/// <summary>The current tenant; Values holds "Title" and "Description".</summary>
public class CurrentTenantDto
{
    public string? Id { get; set; }

    public string? Name { get; set; }

    public Dictionary<string, string> Values { get; set; } = new();
}
