/*
 * Registers the Basic theme's services in ConfigureServices, then, in OnApplicationInitialization,
 * fills the IComponentMapper with the components that pages look up by name. The registered names
 * are contracts with data from elsewhere. Block names equal the "$type" discriminators and the
 * Type property of BlockDto. Payment names follow the server's payment method list, and game names
 * follow gateway or provider titles. A rename on one side alone leaves the other side's name
 * pointing at nothing registered here.
 */
using FluentValidation;
using Flurl.Http;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Peldevio.Gambling.Cms;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Cms.Posts;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Customers.Validators;
using Peldevio.Gambling.Public.Themes.Basic.Extensions;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Peldevio.Gambling.Public.Themes.Basic.Http.Handlers;
using Peldevio.Gambling.Public.Themes.Basic.Hubs;
using Peldevio.Gambling.Public.Themes.Basic.Menus;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.Ezugi;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.LiveGamesio;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.Luckit;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.TvBet;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Sportsbook;
using Peldevio.Gambling.Public.Themes.Basic.Services;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks.Custom;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Peldevio.Gambling.Services;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.Components.WebAssembly;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.AspNetCore.WebAssembly.Theming.Toolbars;
using Tjt.Modularity;
using Tjt.Pipelines;

namespace Peldevio.Gambling.Public.Themes.Basic;

/// <summary>
/// The Basic theme: its services, menus, CMS content types, validators, and the components the pages look up by name.
/// </summary>
[DependsOn(typeof(AspNetCoreComponentsWebAssemblyModule))]
public class BasicThemeModule : Module
{
    /// <summary>
    /// Every service here is scoped. In Blazor WebAssembly, a scoped service resolved from the
    /// app's root scope lives as long as the app, so each behaves as one shared instance.
    /// </summary>
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var services = context.Services;
        services.AddScoped<IAppStore, AppStore>();
        services.AddScoped<IContentLoader, ContentLoader>();
        // The concrete provider is registered once, and the two registrations below forward to
        // that same instance. Mapping each interface to its own implementation type would create
        // separate instances, and an authentication change raised on one would not reach
        // components reading AuthenticationStateProvider.
        services.AddScoped<HostAuthenticationStateProvider>();
        services.AddScoped<IHostAuthenticationStateProvider>(sp => sp.GetRequiredService<HostAuthenticationStateProvider>());
        services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<HostAuthenticationStateProvider>());
        services.AddScoped<IAuthService, WasmAuthService>();
        services.AddScoped<IReactiveHub, ReactiveHub>();
        services.AddScoped<UrlHelper>();
        services.AddScoped<MediaHelper>();
        services.AddScoped<LuckitModule>();
        services.AddScoped<IPipelineHandler<FlurlCall>, AuthErrorHandler>();
        services.AddScoped<IMenuContributor, MainMenuContributor>();
        services.AddScoped<IToolbarContributor, BasicThemeToolbarContributor>();

        // Each validator is resolved through the closed IValidator<T> of its DTO. A form validates
        // with these rules only while its model type is exactly the DTO type named here.
        services.AddScoped<IValidator<LoginDto>, LoginValidator>();
        services.AddScoped<IValidator<SendPasswordResetCodeDto>, SendPasswordResetCodeValidator>();
        services.AddScoped<IValidator<ResetPasswordDto>, ResetPasswordValidator>();
        services.AddScoped<IValidator<ChangePasswordDto>, ChangePasswordValidator>();
        services.AddScoped<IValidator<ProfileDto>, ProfileValidator>();

        // The Page-Content header of a CMS answer names one of these types, less its "Dto".
        Configure<ContentTypeBuilderDto>(types => types
            .AddType<StandardPageDto>().AddType<LandingPageDto>().AddType<BlogPageDto>().AddType<AboutPageDto>()
            .AddType<HelpPageDto>().AddType<FramePageDto>().AddType<NewsPostDto>().AddType<StandardPostDto>());
    }

    /// <summary>
    /// Runs after the container is built, so the mapper can only be taken from the service provider
    /// at this point and not in ConfigureServices.
    /// </summary>
    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        var mapper = context.ServiceProvider.GetRequiredService<IComponentMapper>();

        // Blocks and column items by their DTO name less "Dto"; embedded content by its type id.
        mapper.Register<AudioBlock>("AudioBlock");
        // The block names must stay equal to the JsonDerivedType names on BlockDto, which also
        // equal BlockDto.Type. Otherwise a deserialized block finds no component under its name.
        mapper.Register<ColumnBlock>("ColumnBlock");
        mapper.Register<ContentBlock>("ContentBlock");
        mapper.Register<HtmlBlock>("HtmlBlock");
        mapper.Register<ImageBlock>("ImageBlock");
        mapper.Register<MarkdownBlock>("MarkdownBlock");
        mapper.Register<PageBlock>("PageBlock");
        mapper.Register<PostBlock>("PostBlock");
        mapper.Register<QuoteBlock>("QuoteBlock");
        mapper.Register<SeparatorBlock>("SeparatorBlock");
        mapper.Register<TextBlock>("TextBlock");
        mapper.Register<VideoBlock>("VideoBlock");
        mapper.Register<BannerBlock>("BannerBlock");
        mapper.Register<BannerGalleryBlock>("BannerGalleryBlock");
        mapper.Register<FaqBlock>("FaqBlock");
        mapper.Register<FaqsBlock>("FaqsBlock");
        mapper.Register<PromotionContentTypeBlock>("PromotionContentType");

        // Payment views by the payment method names of the server's list.
        mapper.RegisterPayment<AnindaPaymentView>("Aninda");
        mapper.RegisterPayment<CoinpayPaymentView>("Coinpay");
        mapper.RegisterPayment<IdentityPaymentView>("Identity");
        mapper.RegisterPayment<PaygatePaymentView>("Paygate");
        mapper.RegisterPayment<ZeroPaymentView>("Zero");

        // Games by the gateway (GameModal) or provider title (FramePage) that has a page of its own.
        mapper.RegisterGame<EzugiPage>("Ezugi");
        mapper.RegisterGame<TvBetPage>("TvBet");
        // The key "LiveGamesio" is what gets matched, not the class name LiveGamesIoPage, so only
        // the key's spelling counts.
        mapper.RegisterGame<LiveGamesIoPage>("LiveGamesio");
        mapper.RegisterGame<LuckitPage>("Luckit");

        // Sportsbooks by their gateway (SportsPage).
        mapper.RegisterGame<Atlas>(nameof(Atlas));
        mapper.RegisterGame<BetConstruct>(nameof(BetConstruct));
        mapper.RegisterGame<GT>("GT");
    }
}
