/*
 * Renders the app for a fresh client with no route and checks that the server's logo and main menu
 * appear.
 */
using Bunit;
using Peldevio.Gambling.Public.Themes.Garnotix;

namespace Peldevio.Gambling.Tests;

public class StartTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    [Fact]
    public void The_app_shows_the_site_of_the_server_with_the_main_menu()
    {
        using var client = new ClientContext(server);

        var app = client.Render<App>();

        app.WaitForAssertion(() =>
        {
            Assert.NotNull(app.Find("header img[src='/img/logo.svg']"));
            // The menu text is joined across every header element, so the items may sit in any of
            // them.
            var menu = string.Concat(app.FindAll("header").Select(header => header.TextContent));
            Assert.Contains("Sports", menu);
            Assert.Contains("Casino", menu);
            Assert.Contains("Live casino", menu);
        }, TimeSpan.FromSeconds(10));
    }
}
