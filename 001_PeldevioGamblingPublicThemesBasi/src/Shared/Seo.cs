/*
 * Writes the page title and head meta tags (robots, keywords, description, Open Graph and theme
 * color) for whichever page the app store reports as current. OnInitialized reads the tenant's
 * description and title and subscribes to AppStore.CurrentPage. Each push stores the page as
 * Content, rebuilds Title through SetTitle and re-renders. OnInitAsync sets the language and theme
 * color once. The static helpers derive tag values from IMetaDto with fallbacks and turn relative
 * media paths into URLs for og:image.
 */
using System;
using System.Extensions;
using System.Extensions.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.Components.Web.Navigation.Urls;
using Tjt.AspNetCore.WebAssembly.Localization;
using Tjt.AspNetCore.WebAssembly.Theming;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared {
    public class Seo : BaseView {

        [Inject]
        private IThemeManager ThemeManager { get; set; }

        [Inject]
        private IAppStore AppStore { get; set; }

        [Inject]
        private ILanguageProvider LanguageProvider { get; set; }

        [Inject]
        private IMenuManager MenuManager { get; set; }

        [Inject]
        private IAppUrlProvider AppUrlProvider { get; set; }

        private string Title { get; set; }

        private string SiteDescription { get; set; }

        private string SiteName { get; set; }

        private string CurrentLanguage { get; set; }

        private string Theme { get; set; }

        private IMetaDto? Content { get; set; }

        /// <summary>
        /// Both parts are rebuilt on every render, so a page change pushed from the app store
        /// replaces the title and meta tags. Until the first change no title is rendered, so the
        /// host page's own title stands.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            if (Title is not null) {
                builder.OpenComponent<PageTitle>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Title)));
                builder.CloseComponent();
            }

            builder.OpenComponent<HeadContent>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildHeadContent);
            builder.CloseComponent();
        }

        private void BuildHeadContent(RenderTreeBuilder builder) {
            if (Content is not null) {
                // For example, MetaIndex true with MetaFollow false gives "index,nofollow".
                AddMeta(builder, 10, "name", "robots", MetaRobots(Content));
                if (!string.IsNullOrWhiteSpace(Content.MetaKeywords)) {
                    AddMeta(builder, 20, "name", "keywords", Content.MetaKeywords);
                }
                // An empty or whitespace MetaDescription falls back to the site description.
                if (!string.IsNullOrWhiteSpace(Content.MetaDescription) || !string.IsNullOrWhiteSpace(SiteDescription)) {
                    AddMeta(builder, 30, "name", "description", string.IsNullOrWhiteSpace(Content.MetaDescription) ? SiteDescription : Content.MetaDescription);
                }
                // Only a PageBaseDto marked as the start page is typed as a website; all other
                // content is an article.
                if (Content is PageBaseDto { IsStartPage: true }) {
                    AddMeta(builder, 40, "property", "og:type", "website");
                } else {
                    AddMeta(builder, 50, "property", "og:type", "article");
                }
                AddMeta(builder, 60, "property", "og:title", OgTitle(Content));
                AddMeta(builder, 70, "property", "og:url", Navigation.CurrentUrl.ToString());
                AddMeta(builder, 80, "property", "og:locale", CurrentLanguage);
                if (!string.IsNullOrWhiteSpace(SiteName)) {
                    AddMeta(builder, 90, "property", "og:site_name", SiteName);
                }
                // An explicit OgImage wins. Otherwise routed content falls back to its
                // PrimaryImage, and if neither has a value no og:image is written.
                if (Content.OgImage is { HasValue: true }) {
                    AddMeta(builder, 100, "property", "og:image", AbsoluteContentUrl(Content.OgImage.Media.PublicUrl));
                } else if (Content is RoutedContentBaseDto { PrimaryImage.HasValue: true } routedContent) {
                    AddMeta(builder, 110, "property", "og:image", AbsoluteContentUrl(routedContent.PrimaryImage.Media.PublicUrl));
                }
                // OgDescription falls back to MetaDescription, so this tag appears when either one
                // is non-blank.
                if (!string.IsNullOrWhiteSpace(OgDescription(Content))) {
                    AddMeta(builder, 120, "property", "og:description", OgDescription(Content));
                }
            }
            // theme-color is written even when there is no content.
            AddMeta(builder, 130, "name", "theme-color", Theme);
        }

        /// <summary>
        /// Each tag takes three sequence numbers, from sequence to sequence+2, so call sites step
        /// by 10 and must not overlap.
        /// </summary>
        private static void AddMeta(RenderTreeBuilder builder, int sequence, string attributeName, string attributeValue, string content) {
            builder.OpenElement(sequence, "meta");
            builder.AddAttribute(sequence + 1, attributeName, attributeValue);
            builder.AddAttribute(sequence + 2, "content", content);
            builder.CloseElement();
        }

        protected override void OnInitialized() {
            SiteDescription = CurrentTenant.Values.GetOrDefault("Description", null);
            SiteName = CurrentTenant.Values.GetOrDefault("Title", null);
            // The subscription is disposed with the component. A null page or one with an empty
            // slug clears Content, so the title then comes from the menu and only theme-color is
            // written.
            AppStore.CurrentPage
                .SubscribeAsync(async x => {
                    if (x is null || string.IsNullOrEmpty(x.Slug)) {
                        Content = null;
                    } else {
                        Content = x;
                    }
                    await SetTitle();
                    StateHasChanged();
                })
                .DisposeWith(this);

            base.OnInitialized();
        }

        protected override async Task OnInitAsync() {
            var language = await LanguageProvider.GetCurrentLanguageAsync();
            CurrentLanguage = language?.CultureName ?? CultureInfo.CurrentCulture.Name;
            // A dark background palette gives a black theme-color; any other palette gives white.
            Theme = ThemeManager.CurrentTheme.Palette.Background.IsDarkColor() ? "#000" : "#fff";
            await base.OnInitAsync();
        }

        private async Task SetTitle() {
            // The path is made relative to the app root, matched ignoring case, before the tenant
            // segment is taken off.
            var path = Navigation.CurrentUrl.Path.Replace(AppUrlProvider.GetRootUrl(), "", StringComparison.InvariantCultureIgnoreCase).TrimStart('/');
            // Only a leading tenant segment is stripped, so a later segment holding the tenant name
            // stays whole.
            path = Regex.Replace(path, $"^{Regex.Escape(CurrentTenant.Name)}(/|$)", "", RegexOptions.IgnoreCase);
            // Without content, the title comes from the menu item matching the remaining path.
            var origTitle = Content is { } ? MetaTitle(Content) : await MenuManager.GetMenuItemTitleByUrlAsync(path);
            // When the tenant has no Title value, the tenant name in Pascal case is used.
            var siteTitle = SiteName ?? CurrentTenant.Name.ToPascalCase();
            // With origTitle "Games" and site title "Site" this gives "Games | Site". An empty
            // origTitle leaves the site title after a single space.
            Title = $"{origTitle} {(!string.IsNullOrEmpty(origTitle) ? $"| {siteTitle}" : siteTitle)}";
        }
        /// <summary>
        /// ContentUrl results that already start with http, in any case, are kept as they are.
        /// Site-relative paths are resolved through Navigation.ToAbsoluteUri, and a null URL gives
        /// an empty string.
        /// </summary>
        public string AbsoluteContentUrl(string url) {
            var absoluteContentUrl = ContentUrl(url);
            if (absoluteContentUrl == null) return string.Empty;
            return absoluteContentUrl.ToLower().StartsWith("http") ? absoluteContentUrl : Navigation.ToAbsoluteUri(absoluteContentUrl).ToString();
        }

        private static string MetaTitle(IMetaDto content) {
            return string.IsNullOrWhiteSpace(content.MetaTitle) ? content.Title : content.MetaTitle;
        }

        private static string MetaRobots(IMetaDto content) {
            return $"{(content.MetaIndex ? "index," : "noindex,")}{(content.MetaFollow ? "follow" : "nofollow")}";
        }

        /// <summary>
        /// og:title falls back to the meta title, which in turn falls back to Title.
        /// </summary>
        private static string OgTitle(IMetaDto content) {
            return string.IsNullOrWhiteSpace(content.OgTitle) ? MetaTitle(content) : content.OgTitle;
        }

        private static string OgDescription(IMetaDto content) {
            return string.IsNullOrWhiteSpace(content.OgDescription) ? content.MetaDescription : content.OgDescription;
        }

        public static string ContentUrl(string url) {
            return GenerateUrl(url, false);
        }

        /// <summary>
        /// Turns a slug into a site-relative path: "~/img/a.png" and "img/a.png" both become
        /// "/img/a.png". A null slug stays null, and one starting with http is returned unchanged.
        /// </summary>
        private static string GenerateUrl(string slug, bool prefix) {
            if (slug is null) return null;
            if (slug.ToLower().StartsWith("http")) return slug;
            if (slug.StartsWith("~/")) {
                slug = slug.Replace("~/", "/");
            }

            if (!slug.StartsWith("/")) {
                slug = "/" + slug;
            }

            return slug;
        }
    }
}
