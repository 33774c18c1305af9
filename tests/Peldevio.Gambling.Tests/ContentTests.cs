/*
 * Renders the Garnotix client app with bUnit against the in-process server and checks what a guest
 * or a signed-in player sees: menus, header, footer, game lists and pages, sportsbook frames,
 * promotions, CMS pages, the blog, error routes and head tags. Each test builds its own
 * ClientContext from the server that xUnit shares across the class, so client services and sign-in
 * state start fresh per test while the server's state carries over between tests. Most tests open
 * the app through OpenApp, which renders App, navigates and waits for the header. Content arrives
 * asynchronously from the server, so assertions on it sit inside bUnit's WaitForAssertion or
 * WaitForElement, bounded by Wait.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Sportsbook;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Peldevio.Gambling.Public.Themes.Garnotix;
using Peldevio.Gambling.Public.Themes.Garnotix.Shared;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;

namespace Peldevio.Gambling.Tests;

/// <summary>
/// IClassFixture makes xUnit create one ServerFixture for all tests of this class and pass it to
/// the primary constructor.
/// </summary>
public class ContentTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Upper bound for every bUnit wait below; when it runs out, the wait throws and the test fails
    /// instead of hanging.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    // J03
    [Fact]
    public async Task The_user_menu_lists_the_account_pages_only_for_a_signed_in_player()
    {
        // The context is disposed at the end of the test, which ends its bUnit renderer and
        // services.
        using var client = new ClientContext(server);
        var menus = client.Services.GetRequiredService<IMenuManager>();
        // Assert.Equal on the sequences checks both order and count; the empty string is the Url
        // of one main menu item as it stands.
        Assert.Equal(["sportsbook", "casino", "live-casino", "", "promotions"], (await menus.GetMainMenuAsync()).Items.Select(i => i.Url));
        // For a guest, no item of the User menu passes Visible().
        Assert.DoesNotContain((await menus.GetAsync("User")).Items, i => i.Visible());

        await client.SignInAsync("demo", "Demo1234!");

        // The menu is asked for again after sign-in rather than reusing the earlier result, so the
        // visibility reflects the new auth state.
        var user = (await menus.GetAsync("User")).Items.Where(i => i.Visible()).Select(i => i.Url).ToList();
        Assert.Contains("profile/account", user);
        // Signed in, the account page appears while the limits page stays hidden.
        Assert.DoesNotContain("profile/limits", user);
    }

    // J04
    [Fact]
    public void The_settings_menu_draws_each_child_item_with_its_own_icon()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client);

        // The same header button OpenApp waits for; clicking it opens the drawer searched below.
        app.Find("header button.text-primary").Click();

        app.WaitForAssertion(() =>
        {
            var tvBet = app.Find("aside.tjt-drawer a[href='casino/tvbet']");
            // The icon is an SVG use element pointing into a sprite by fragment, so the fragment
            // shows which icon a child item got.
            Assert.Equal("/img/providers.svg?v1#svg-tvbet", tvBet.QuerySelector("use")!.GetAttribute("href"));
            Assert.NotNull(app.Find("aside.tjt-drawer a[href='betgames']"));
        }, Wait);
    }

    // J05
    [Fact]
    public void The_mobile_bar_offers_the_live_games_and_game_pages_under_more()
    {
        using var client = new ClientContext(server);
        // The page footer's link shows the layout has loaded before MainFooter is rendered on its
        // own in the same context, where its markup can be searched apart from the page.
        OpenApp(client).WaitForElement("footer a[href='/help/faq']", Wait);
        var bar = client.Render<MainFooter>();
        bar.WaitForElement("a[href='casino']", Wait);

        // Opens the popover whose menu holds the items under more.
        bar.Find(".tjt-popover-trigger").Click();

        bar.WaitForAssertion(() =>
        {
            // The hrefs are matched as raw markup, relative and exactly as rendered.
            var more = bar.Find("menu").InnerHtml;
            Assert.Contains("href=\"casino/luckit\"", more);
            Assert.Contains("href=\"zeppelin\"", more);
        }, Wait);
    }

    [Fact]
    public void The_footer_links_the_site_pages_and_shows_the_licence()
    {
        using var client = new ClientContext(server);

        var app = OpenApp(client);

        app.WaitForAssertion(() =>
        {
            var footer = app.Find("footer");
            // The footer mixes absolute and relative hrefs, so each selector matches the href as
            // written.
            Assert.NotNull(footer.QuerySelector("a[href='/about/terms-and-conditions']"));
            Assert.NotNull(footer.QuerySelector("a[href='responsible-gaming']"));
            Assert.Contains("demonstration site", footer.TextContent);
        }, Wait);
    }

    // J07
    [Fact]
    public void The_app_applies_the_yellow_theme()
    {
        using var client = new ClientContext(server);

        var app = OpenApp(client);

        // Checked without a wait: the palette is in the markup once OpenApp has seen the header.
        Assert.Contains("--palette-primary: #FFC800", app.Markup);
    }

    // J15
    [Fact]
    public void The_home_page_shows_the_banners_and_the_game_lists()
    {
        using var client = new ClientContext(server);

        var app = OpenApp(client);

        app.WaitForAssertion(() =>
        {
            Assert.Contains("Big wins every day", app.Markup);
            // :contains is AngleSharp's selector extension that matches an element by its text
            // content.
            Assert.NotNull(app.Find("figure:contains('Sweet Bonanza')"));
            Assert.NotNull(app.Find("figure:contains('Lightning Roulette')"));
        }, Wait);
    }

    /// <summary>
    /// Runs once with a game tile and once with a banner.
    /// </summary>
    [Theory]
    [InlineData("figure:contains('Starburst')")] // a game tile
    [InlineData(".promo-slider .cursor-pointer")] // a banner, which opens the deposit for players
    public void A_guest_clicking_a_game_or_banner_on_the_home_page_is_asked_to_sign_in(string selector)
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client);

        app.WaitForElement(selector, Wait).Click();

        // The password input is the sign-in form appearing; the navigation manager's URI still at
        // bUnit's base URI shows the guest was not sent anywhere.
        app.WaitForElement("form input[type=password]", Wait);
        Assert.Equal("http://localhost/", client.Services.GetRequiredService<NavigationManager>().Uri);
    }

    /// <summary>
    /// A live game leads to its list, a slot to its own page.
    /// </summary>
    [Theory]
    [InlineData("Lightning Roulette", "live-casino")]
    [InlineData("Starburst", "casino/starburst")]
    public async Task A_player_clicking_a_game_on_the_home_page_goes_to_its_list_or_page(string game, string path)
    {
        using var client = new ClientContext(server);
        // Signs in before the app is opened, so the first render already has the player.
        await client.SignInAsync("demo", "Demo1234!");
        var app = OpenApp(client);

        app.WaitForElement($"figure:contains('{game}')", Wait).Click();

        // NavigationManager.Uri is absolute, so the expected path is joined to bUnit's base URI.
        app.WaitForAssertion(() => Assert.Equal("http://localhost/" + path, client.Services.GetRequiredService<NavigationManager>().Uri), Wait);
    }

    // J16
    [Fact]
    public void The_casino_list_opens_on_slots_and_filters_by_provider()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client, "/casino");
        // Sweet Bonanza present and European Roulette absent show the list opening on its slots.
        app.WaitForElement(".truncate-clamp:contains('Sweet Bonanza')", Wait);
        Assert.Empty(app.FindAll(".truncate-clamp:contains('European Roulette')"));

        app.Find("button:contains('Providers')").Click();
        // The provider option appears only after the panel opens, hence the wait before the click.
        app.WaitForElement("div.cursor-pointer:contains('NetEnt')", Wait).Click();

        app.WaitForAssertion(() =>
        {
            // After filtering, a NetEnt game shows while a game from the opening list is gone.
            Assert.NotEmpty(app.FindAll(".truncate-clamp:contains('Starburst')"));
            Assert.Empty(app.FindAll(".truncate-clamp:contains('Sweet Bonanza')"));
        }, Wait);
    }

    [Fact]
    public void A_search_that_matches_no_game_says_so()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client, "/casino");
        app.WaitForElement(".truncate-clamp:contains('Starburst')", Wait);

        app.Find("button:contains('Search')").Click();
        // The input event is dispatched through the renderer's dispatcher, and the test blocks
        // until it has run.
        app.InvokeAsync(() => app.Find("input[placeholder]").Input("zzzz")).GetAwaiter().GetResult();

        app.WaitForAssertion(() =>
        {
            Assert.Contains("No games match your filter.", app.Markup);
            // With no match, the message shows and no game title is left.
            Assert.Empty(app.FindAll(".truncate-clamp"));
        }, Wait);
    }

    // J17
    [Theory]
    [InlineData("/casino", "Starburst", ".game-card-overlay-title", "/play/Slotegrator/starburst?fun=false")]
    [InlineData("/live-casino", "Baccarat", ".game-card-overlay-title", "/play/Ezugi/ezugi-baccarat?fun=false")] // the Ezugi page
    [InlineData("/casino", "Starburst", ".play-demo-btn", "/play/Slotegrator/starburst?fun=true")]
    public async Task A_player_launches_a_game_from_a_list_in_a_full_screen_dialog(string list, string game, string button, string url)
    {
        using var client = new ClientContext(server);
        await client.SignInAsync("demo", "Demo1234!");
        var app = OpenApp(client, list);

        // The selector covers two card layouts, so the same test serves both lists.
        var card = app.WaitForElement($".group:contains('{game}'), .relative.cursor-pointer:contains('{game}')", Wait);
        // Within the card, the overlay title starts the game for real money and the demo button
        // starts it with fun=true.
        card.QuerySelector(button)!.Click();

        app.WaitForAssertion(() => Assert.Equal("http://localhost" + url, app.Find("iframe").GetAttribute("src")), Wait);
        // The dialog that holds the frame also names the game.
        Assert.Contains(game, app.Find(".tjt-dialog").TextContent);
    }

    [Theory]
    [InlineData("/casino/starburst", "/play/Slotegrator/starburst?fun=false")]
    [InlineData("/casino/tvbet", "/play/TvBet/?fun=false")]
    [InlineData("/betgames", "/play/Slotegrator/d4c5e1a2cba22ea543c6407b96f7a00cca665b48?fun=false")]
    public async Task A_game_page_loads_its_game_in_a_frame_without_the_footer(string route, string url)
    {
        using var client = new ClientContext(server);
        await client.SignInAsync("demo", "Demo1234!");

        var app = OpenApp(client, route);

        // The iframe src is absolute, so the expected value joins the host to the relative launch
        // URL.
        app.WaitForAssertion(() => Assert.Equal("http://localhost" + url, app.Find("iframe").GetAttribute("src")), Wait);
        // The footer is kept in the markup; its parent carries the hidden class instead.
        Assert.Contains("hidden", app.Find("footer").ParentElement!.ClassName);
    }

    [Theory]
    [InlineData("/casino/starburst", "Game")]
    [InlineData("/casino/no-such-game", "Page not found")]
    public async Task A_game_page_is_titled_by_its_cms_page_and_an_unknown_game_is_not_found(string route, string title)
    {
        using var client = new ClientContext(server);
        await client.SignInAsync("demo", "Demo1234!");
        // HeadOutlet is rendered apart from App so the title it emits can be read.
        var head = client.Render<Microsoft.AspNetCore.Components.Web.HeadOutlet>();
        var titles = new List<string?>();
        // Records every page published to the store, including ones replaced at once; disposing
        // the subscription at the end stops the recording.
        using var pages = client.Services.GetRequiredService<IAppStore>().CurrentPage.Subscribe(page => titles.Add(page?.Title));

        var app = OpenApp(client, route);

        // The ampersand is HTML-encoded in the rendered title.
        head.WaitForAssertion(() => Assert.Contains($"<title>{title} | Garnotix Casino &amp; Sportsbook</title>", head.Markup), Wait);
        // One iframe exists only for the known game; the unknown one has none.
        app.WaitForAssertion(() => Assert.Equal(title == "Game", app.FindAll("iframe").Count == 1), Wait);
        // The not-found screen is not drawn while the game page loads.
        Assert.Equal(title == "Page not found", titles.Contains("Page not found"));
    }

    [Fact]
    public void A_guest_gets_the_refusal_of_a_real_money_game()
    {
        using var client = new ClientContext(server);

        // No sign-in, so the server turns down the real-money launch.
        var app = OpenApp(client, "/casino/starburst");

        app.WaitForAssertion(() => Assert.Contains("An internal error occurred during your request!", app.Markup), Wait);
        // The refusal shows as the generic error message, with no frame drawn.
        Assert.Empty(app.FindAll("iframe"));
    }

    // J18
    [Fact]
    public void The_sportsbook_opens_the_first_sportsbook_at_the_sport_asked_for()
    {
        using var client = new ClientContext(server);

        var app = OpenApp(client, "/sportsbook?pathname=Football");

        // The sport from the pathname query ends up as the last segment of the frame's path.
        app.WaitForAssertion(() => Assert.Equal("http://localhost/sportsbook-frame/Atlas/Football",
            app.Find("iframe#atlas_sportsbook_iframe").GetAttribute("src")), Wait);
    }

    [Theory]
    [InlineData(typeof(BetConstruct), "BetConstruct")]
    [InlineData(typeof(GT), "GT")]
    public void The_other_sportsbooks_load_their_own_frame(Type sportsbook, string gateway)
    {
        using var client = new ClientContext(server);

        // The component type is only known at run time, so it is rendered through a render
        // fragment instead of Render<T>.
        var view = client.Render(builder => { builder.OpenComponent(0, sportsbook); builder.CloseComponent(); });

        // These frames take only the gateway name in their path, with no sport segment.
        view.WaitForAssertion(() => Assert.Equal("http://localhost/sportsbook-frame/" + gateway, view.Find("iframe").GetAttribute("src")), Wait);
    }

    // J29
    [Fact]
    public void The_promotions_page_links_each_promotion_to_its_terms()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client, "/promotions");
        // The link's href is read and then navigated to through NavigationManager, which follows
        // the link without clicking it.
        var link = app.WaitForElement("a:contains('25% weekend reload')", Wait).GetAttribute("href")!;
        // The minimum deposit checked next, seen as a guest, lists every currency.
        Assert.Contains("Pick a promotion and claim it with your next deposit.", app.Markup);

        client.Services.GetRequiredService<NavigationManager>().NavigateTo(link);

        app.WaitForAssertion(() =>
        {
            Assert.Contains("Minimum deposit: 30 EUR/ 30 USD/ 750 TRY.", app.Markup);
            Assert.Contains("The bonus expires after 7 days.", app.Markup);
        }, Wait);
    }

    [Fact]
    public async Task A_player_sees_the_minimum_deposit_in_the_own_currency_only()
    {
        using var client = new ClientContext(server);
        await client.SignInAsync("demo", "Demo1234!");

        var app = OpenApp(client, "/promotion/5a1f0000-0000-4000-8000-000000000001");

        // Signed in, the player sees a single currency in the minimum deposit.
        app.WaitForAssertion(() => Assert.Contains("Minimum deposit: 20 EUR.", app.Markup), Wait);
    }

    [Fact]
    public void An_unknown_promotion_is_not_found()
    {
        using var client = new ClientContext(server);

        var app = OpenApp(client, "/promotion/5a1f0000-0000-4000-8000-000000000099");

        app.WaitForAssertion(() => Assert.Contains("The page you are looking for may have been moved", app.Markup), Wait);

        // The next promotion opened from the list is loaded for itself, not handed the unknown one's entry.
        var navigation = client.Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo("/promotions");
        // The promotion is reached from the list after the unknown one, on the same rendered App.
        navigation.NavigateTo(app.WaitForElement("a:contains('25% weekend reload')", Wait).GetAttribute("href")!);

        app.WaitForAssertion(() => Assert.Contains("The bonus expires after 7 days.", app.Markup), Wait);
    }

    // J30
    [Fact]
    public void The_terms_page_offers_its_printable_copy()
    {
        using var client = new ClientContext(server);
        // Answers any call to the download function with true; SetResult completes the call so the
        // click handler isn't left awaiting it.
        var download = client.JSInterop.Setup<bool>("download", _ => true);
        download.SetResult(true);
        var app = OpenApp(client, "/about/terms-and-conditions");

        // :not([disabled]) waits until the button is enabled, so the click isn't lost on a
        // disabled button.
        app.WaitForElement("button:contains('Download the terms'):not([disabled])", Wait).Click();

        // Waits for the call, then fetches it again to read its arguments: the relative download
        // URL with its link query, and the file name.
        app.WaitForAssertion(() => download.VerifyInvoke("download"), Wait);
        var call = download.VerifyInvoke("download");
        Assert.StartsWith("api/application-configuration/download-terms?link=", (string)call.Arguments[0]!);
        Assert.Equal("terms.pdf", call.Arguments[1]);
        // A failed download would show this message.
        Assert.DoesNotContain("File not found", app.Markup);
    }

    [Theory]
    [InlineData("/responsible-gaming", "Know when to stop.")] // standard page
    [InlineData("/help/faq", "How do I register?")]            // help page
    [InlineData("/about/no-such-page", "may have been moved")]
    [InlineData("/no-such-page", "may have been moved")]
    public void A_cms_page_shows_its_blocks_or_not_found(string route, string text)
    {
        using var client = new ClientContext(server);

        var app = OpenApp(client, route);

        app.WaitForAssertion(() => Assert.Contains(text, app.Markup), Wait);
        // A missing page must give the not-found screen, not the generic error.
        Assert.DoesNotContain("Something went wrong", app.Markup);
    }

    /// <summary>
    /// Each case opens a missing page, then a found one on the same screen.
    /// </summary>
    [Theory]
    [InlineData("/about/no-such-page", "/about/privacy-policy", "We keep only the data needed to run your account")]
    [InlineData("/promotion/5a1f0000-0000-4000-8000-000000000099", "/promotion/5a1f0000-0000-4000-8000-000000000003", "The bonus expires after 7 days.")]
    public void A_page_found_after_a_missing_one_on_the_same_screen_shows_its_content(string missing, string found, string text)
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client, missing);
        app.WaitForAssertion(() => Assert.Contains("may have been moved", app.Markup), Wait);

        client.Services.GetRequiredService<NavigationManager>().NavigateTo(found);

        app.WaitForAssertion(() => Assert.Contains(text, app.Markup), Wait);
        // The not-found message must be gone once the found page has loaded.
        Assert.DoesNotContain("may have been moved", app.Markup);
    }

    // J31
    [Fact]
    public void The_blog_pages_through_its_posts()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client, "/blog");
        // The first page of the blog shows four posts.
        app.WaitForAssertion(() => Assert.Equal(4, app.FindAll("article").Count), Wait);

        app.Find("button:contains('Older')").Click();

        app.WaitForAssertion(() => Assert.Equal("What slot volatility means", app.Find("article h4").TextContent.Trim()), Wait);
        // Paging is kept in the URL as the pagenum query.
        Assert.EndsWith("/blog?pagenum=2", client.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public void A_news_post_shows_its_body_and_related_news_but_not_itself()
    {
        using var client = new ClientContext(server);

        var app = OpenApp(client, "/blog/news/jackpot-week");

        app.WaitForAssertion(() =>
        {
            Assert.Contains("All week long, selected slots pay extra jackpots.", app.Markup);
            Assert.Contains("New live tables are open", app.Find("section.mt-12").TextContent);
            // The related-news section lists other posts but not the one being read.
            Assert.DoesNotContain("Jackpot week", app.Find("section.mt-12").TextContent);
        }, Wait);
    }

    // J32
    [Theory]
    [InlineData("/error/404", "Page Not Found")]
    [InlineData("/error/500", "Internal server error")]
    [InlineData("/no/such/page", "may have been moved")]
    public void An_error_route_shows_its_error_page(string route, string text)
    {
        // Explicit error routes show their own pages; an unknown route gets the not-found screen.
        using var client = new ClientContext(server);

        var app = OpenApp(client, route);

        app.WaitForAssertion(() => Assert.Contains(text, app.Markup), Wait);
    }

    // J33
    [Fact]
    public void Moving_to_another_page_clears_the_current_cms_page()
    {
        using var client = new ClientContext(server);
        var app = OpenApp(client, "/promotions");
        var store = client.Services.GetRequiredService<IAppStore>();
        // The store holds the CMS page once it has loaded.
        app.WaitForAssertion(() => Assert.Equal("promotions", store.CurrentPage.Value?.Slug), Wait);

        client.Services.GetRequiredService<NavigationManager>().NavigateTo("/error/404");

        // Leaving for a route without CMS content empties the store's current page.
        app.WaitForAssertion(() => Assert.Null(store.CurrentPage.Value), Wait);
    }

    // J34
    [Fact]
    public void A_page_sets_the_title_and_meta_tags_of_its_cms_content()
    {
        using var client = new ClientContext(server);
        var head = client.Render<Microsoft.AspNetCore.Components.Web.HeadOutlet>();

        OpenApp(client, "/blog/news/jackpot-week");

        head.WaitForAssertion(() =>
        {
            // The page title is followed by the site name, with the ampersand encoded.
            Assert.Contains("Jackpot week | Garnotix Casino &amp; Sportsbook", head.Markup);
            Assert.Contains("content=\"Extra jackpots on selected slots.\"", head.Markup);
        }, Wait);
    }

    [Fact]
    public void A_screen_without_a_description_of_its_own_gets_the_sites()
    {
        using var client = new ClientContext(server);
        var head = client.Render<Microsoft.AspNetCore.Components.Web.HeadOutlet>();

        OpenApp(client, "/no/such/page");

        // The not-found route has no description of its own, so the site's description is used.
        head.WaitForAssertion(() => Assert.Contains("name=\"description\" content=\"Slots, live casino and sports betting.\"", head.Markup), Wait);
    }

    [Fact]
    public void A_page_opened_directly_without_a_title_of_its_own_leaves_the_host_pages_title()
    {
        using var client = new ClientContext(server);
        var head = client.Render<Microsoft.AspNetCore.Components.Web.HeadOutlet>();

        var app = OpenApp(client, "/auth/login");

        // The login page renders its own form inside main; waiting for it shows the page has
        // drawn.
        app.WaitForElement("main input[type=password]", Wait);
        // HeadOutlet emits no title element at all, so the host page's title stays.
        Assert.DoesNotContain("<title>", head.Markup);
    }

    // J35
    [Fact]
    public void The_header_offers_the_live_chat()
    {
        using var client = new ClientContext(server);

        var app = OpenApp(client);

        // The button calls openLiveChat through its onclick attribute; only the markup is checked,
        // with no JS run.
        Assert.NotEmpty(app.FindAll("header button[onclick='openLiveChat()']"));
    }

    /// <summary>
    /// Renders App at bUnit's start location, navigates to the route, and returns once the header
    /// button exists, so callers can click it at once; content for the route may still be loading,
    /// which is why callers wait again.
    /// </summary>
    private static IRenderedComponent<App> OpenApp(ClientContext client, string route = "/")
    {
        var app = client.Render<App>();
        client.Services.GetRequiredService<NavigationManager>().NavigateTo(route);
        app.WaitForElement("header button.text-primary", Wait);
        return app;
    }
}
