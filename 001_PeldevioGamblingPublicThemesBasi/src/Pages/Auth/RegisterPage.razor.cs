using Microsoft.AspNetCore.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

public partial class RegisterPage : ComponentBase
{
}
