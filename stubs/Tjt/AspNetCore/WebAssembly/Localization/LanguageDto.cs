// Stand-in for the in-house framework (Tjt): a language the site offers.
namespace Tjt.AspNetCore.WebAssembly.Localization;

/// <summary>A culture the player can switch to.</summary>
public class LanguageDto
{
    public string CultureName { get; set; } = string.Empty;

    public string UiCultureName { get; set; } = string.Empty;

    public string DisplayName { get; set; } = string.Empty;

    public string FlagIcon { get; set; } = string.Empty;
}
