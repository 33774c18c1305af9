/*
 * Help page: a content page whose content model is HelpPageDto.
 */
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages;

public abstract class BaseHelpPage : ContentPage<HelpPageDto>
{
}
