// Stand-in for the in-house framework (Tjt): the base of the code's components.
using System.Reactive.Disposables;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Tjt.AspNetCore.Components.Alerts;
using Tjt.AspNetCore.Components.ExceptionHandling;
using Tjt.AspNetCore.Components.Notifications;
using Tjt.AspNetCore.WebAssembly.Http.Client;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.AspNetCore.WebAssembly.MultiTenancy;
using Tjt.AspNetCore.WebAssembly.Settings;
using Tjt.AspNetCore.WebAssembly.States;
using Tjt.AspNetCore.WebAssembly.Users;
using Tjt.ExceptionHandling;

namespace Tjt.AspNetCore.Components;

/// <summary>
/// A component with the framework's services at hand (resolved on first use), texts (<see cref="L"/>, <see cref="Ls"/>),
/// error display, and a disposal bag: what is registered with <c>DisposeWith(this)</c> is disposed with the component,
/// and <see cref="TokenSource"/> is cancelled.
/// </summary>
public abstract class BaseComponent : ComponentBase, IDisposableOwner, IDisposable, IAsyncDisposable
{
    private readonly CompositeDisposable _disposables = new();
    private IStringLocalizer? _localizer;
    private ILogger? _logger;
    private bool _disposed;

    [Inject]
    private IServiceProvider TjtScopedServices { get; set; } = null!;

    /// <summary>Texts of the "Default" resource; a missing text shows its key.</summary>
    protected IStringLocalizer L => _localizer ??= Service<IStringLocalizerFactory>().Create("Default", string.Empty);

    protected INavigationState Navigation => Service<INavigationState>();

    protected IHttpClientProxy Http => Service<IHttpClientProxy>();

    protected ISettingProvider SettingProvider => Service<ISettingProvider>();

    protected IStateService StateService => Service<IStateService>();

    protected ICurrentUser CurrentUser => Service<ICurrentUser>();

    protected ICurrentTenant CurrentTenant => Service<ICurrentTenant>();

    protected IExceptionNotifier ExceptionInformer => Service<IExceptionNotifier>();

    protected AlertManager AlertManager => Service<AlertManager>();

    protected INotificationService NotificationService => Service<INotificationService>();

    /// <summary>Created when the component is, so that late work (an async void handler) still logs after the services are gone.</summary>
    protected ILogger Logger => _logger!;

    [Inject]
    private ILoggerFactory TjtLoggerFactory { get => null!; set => _logger = value.CreateLogger(GetType()); }

    /// <summary>Cancelled when the component is disposed.</summary>
    protected CancellationTokenSource TokenSource { get; } = new();

    /// <summary>A text of another resource ("ValidationResource"...).</summary>
    protected LocalizedString Ls(string resource, string key) => Service<IStringLocalizerFactory>().Create(resource, string.Empty)[key];

    protected Task InvokeStateHasChanged() => InvokeAsync(StateHasChanged);

    /// <summary>Shows the error's text as an error alert on the page (PageAlert).</summary>
    protected async Task AlertErrorAsync(Exception exception)
    {
        if (await ReportAsync(exception))
        {
            AlertManager.Alerts.Error(new ExceptionToErrorInfoConverter().GetText(exception));
        }
    }

    /// <summary>Shows the error's text as an error notification.</summary>
    protected async Task HandleErrorAsync(Exception exception)
    {
        if (await ReportAsync(exception))
        {
            await Service<IUserExceptionInformer>().InformAsync(exception);
        }
    }

    public void AddDisposable(IDisposable disposable) => _disposables.Add(disposable);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public async ValueTask DisposeAsync()
    {
        await DisposeAsync(true);
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual ValueTask DisposeAsync(bool disposing) => ValueTask.CompletedTask;

    protected virtual void Dispose(bool disposing)
    {
        if (disposing && !_disposed)
        {
            _disposed = true;
            TokenSource.Cancel();
            _disposables.Dispose();
        }
    }

    private protected T Service<T>() where T : notnull => TjtScopedServices.GetRequiredService<T>();

    private protected IServiceProvider ScopedServices => TjtScopedServices;

    /// <summary>Logs the error and tells the exception notifier; false when it is only the cancellation of a disposed component.</summary>
    private async Task<bool> ReportAsync(Exception exception)
    {
        if (exception is OperationCanceledException or FlurlHttpException { InnerException: OperationCanceledException } && TokenSource.IsCancellationRequested)
        {
            return false;
        }

        Logger.LogWarning(exception, "{Message}", exception.Message);
        await ExceptionInformer.NotifyAsync(exception);
        return true;
    }
}
