namespace Peldevio.Gambling.Icons;

/// <summary>
/// The size of a circled icon, written as the Font Awesome class "fa-" + the lower-case name
/// (Large gives "fa-2x"). Medium, the default, adds no size.
/// </summary>
public enum GamingIconSize
{
    Medium,
    Sm,
    Lg,
    XL,
    Large,
    Xxl,
    W10xH10,
}
