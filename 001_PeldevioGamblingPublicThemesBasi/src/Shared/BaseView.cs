/*
 * Component base that adds a lazily resolved UrlHelper to GamblingComponent for views.
 */
using Peldevio.Gambling.Public.Themes.Basic.Helpers;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public abstract class BaseView : GamblingComponent
{
    private UrlHelper _urlHelper;

    protected UrlHelper UrlHelper => LazyGetNonScopedRequiredService<UrlHelper>(ref _urlHelper);
}
