namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

public partial class RegisterView
{
}
