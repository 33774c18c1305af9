// Stand-in for the product's backend: a minimal API on 127.0.0.1:5000 that also serves the built client and the hub.
using GamblingServer;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] is null)
    builder.WebHost.UseUrls("http://127.0.0.1:5000");
// Serves the static web assets of referenced projects (the Garnotix client, once referenced) in any environment;
// without a manifest beside the dll this does nothing.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddSingleton<GamblingStore>();
builder.Services.AddSingleton<TokenService>();
builder.Services.AddSignalR();

var app = builder.Build();

// The built client: _framework files, wwwroot files, and index.html for every client route (see MapFallbackToFile below).
// Without the client's build output these find no files and pass the request on.
app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
app.UseRouting();
app.Use(KeepReferrer);

app.MapConfigurationEndpoints();
app.MapAccountEndpoints();
app.MapCmsEndpoints();
app.MapGameEndpoints();
app.MapPaymentEndpoints();
app.MapHistoryEndpoints();
app.MapHub<GamblingHub>("/hubs/gambling");
app.MapFallbackToFile("index.html");

app.Run();

// A page requested with ?btag=<user name> keeps that name in a cookie; an account registered from that browser
// becomes that player's friend (see AccountEndpoints.Register).
static Task KeepReferrer(HttpContext context, Func<Task> next)
{
    if (context.Request.Query["btag"].FirstOrDefault() is { Length: > 0 } btag)
        context.Response.Cookies.Append(AccountEndpoints.ReferrerCookie, btag,
            new CookieOptions { HttpOnly = true, SameSite = SameSiteMode.Lax, MaxAge = TimeSpan.FromDays(30) });
    return next();
}

/// <summary>Entry point, visible to the tests' WebApplicationFactory.</summary>
public partial class Program;
