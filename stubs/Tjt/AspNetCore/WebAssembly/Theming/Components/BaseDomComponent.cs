// Stand-in for the in-house framework (Tjt): the base of the code's pages, views and dialogs.
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Reactive.Bindings.Notifiers;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.Components.Web.JSInterop;
using Tjt.AspNetCore.WebAssembly.Helpers;
using Tjt.AspNetCore.WebAssembly.States;
using Tjt.ExceptionHandling;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>
/// A component rendered into the page: Id, Class, Style and other attributes, classes and styles built by
/// <see cref="BuildClasses"/> and <see cref="BuildStyles"/>, loading flags that re-render, parameter observation, and the
/// hooks <see cref="OnInitAsync"/> (from OnInitializedAsync) and <see cref="OnFirstAfterRenderAsync"/>.
/// </summary>
public abstract class BaseDomComponent : BaseComponent
{
    private readonly Subject<Unit> _parametersSet = new();
    private readonly Queue<Func<Task>> _afterRender = new();

    protected BaseDomComponent()
    {
        IsLoading.Merge(IsProcessing).Subscribe(_ => InvokeStateHasChanged()).DisposeWith(this);
        // Completed rather than disposed: work still running after disposal may subscribe or set parameters.
        System.Reactive.Disposables.Disposable.Create(_parametersSet.OnCompleted).DisposeWith(this);
    }

    [Parameter]
    public string? Id { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public IDictionary<string, object>? Attributes { get; set; }

    /// <summary><see cref="Class"/> and the classes of <see cref="BuildClasses"/>.</summary>
    protected string ClassNames
    {
        get
        {
            var builder = new ClassBuilder().If(Class ?? string.Empty, () => true);
            BuildClasses(builder);
            return builder.Build();
        }
    }

    /// <summary><see cref="Style"/> and the declarations of <see cref="BuildStyles"/>.</summary>
    protected string StyleNames
    {
        get
        {
            var builder = new StyleBuilder().If(Style ?? string.Empty, () => true);
            BuildStyles(builder);
            return builder.Build();
        }
    }

    public BooleanNotifier IsLoading { get; } = new(false);

    public BooleanNotifier IsProcessing { get; } = new(false);

    /// <summary>True once the component has rendered the first time.</summary>
    protected bool Rendered { get; private set; }

    protected IJSRunner JSRunner => Service<IJSRunner>();

    protected IResizeListener ResizeListener => Service<IResizeListener>();

    protected IScrollManager ScrollManager => Service<IScrollManager>();

    protected TjtState TjtState => Service<TjtState>();

    protected ExceptionToErrorInfoConverter ExceptionToErrorInfoConverter { get; } = new();

    /// <summary>The application's provider (see IClientScopeServiceProviderAccessor), else the component's own.</summary>
    protected IServiceProvider NonScopedServices => Service<IClientScopeServiceProviderAccessor>().ServiceProvider ?? ScopedServices;

    public static MarkupString Html(string? html) => new(html ?? string.Empty);

    /// <summary>Resolves the service from <see cref="NonScopedServices"/> once and keeps it in <paramref name="reference"/>.</summary>
    protected T LazyGetNonScopedRequiredService<T>(ref T reference) where T : class
        => reference ??= NonScopedServices.GetRequiredService<T>();

    /// <summary>Emits the selected value now and again whenever new parameters change it.</summary>
    protected IObservable<T> ObserveParameter<T>(Func<T> selector)
        => _parametersSet.StartWith(Unit.Default).Select(_ => selector()).DistinctUntilChanged();

    /// <summary>Runs the action after the next render.</summary>
    protected void ExecuteAfterRender(Func<Task> action)
    {
        _afterRender.Enqueue(action);
        _ = InvokeStateHasChanged();
    }

    /// <summary>False: this client is never prerendered.</summary>
    public bool IsPrerender() => false;

    /// <summary>A function that runs the action and shows its error with HandleErrorAsync instead of throwing it.</summary>
    protected Func<Task> WrapHandled(Func<Task> action) => async () =>
    {
        try
        {
            await action();
        }
        catch (Exception e)
        {
            await HandleErrorAsync(e);
        }
    };

    protected virtual void BuildClasses(ClassBuilder builder)
    {
    }

    protected virtual void BuildStyles(StyleBuilder builder)
    {
    }

    /// <summary>Initialization work of the component; runs from OnInitializedAsync.</summary>
    protected virtual Task OnInitAsync() => Task.CompletedTask;

    /// <summary>Runs after the first render.</summary>
    protected virtual Task OnFirstAfterRenderAsync() => Task.CompletedTask;

    /// <summary>Work for a server-side prerender; this client is never prerendered, so it does not run.</summary>
    protected virtual Task OnFirstPrerenderAsync() => Task.CompletedTask;

    /// <summary>Runs <see cref="OnInitAsync"/>; while it waits, <see cref="IsLoading"/> is on, so the first load shows as loading.</summary>
    protected override async Task OnInitializedAsync()
    {
        var waited = false;
        try
        {
            var init = OnInitAsync();
            if (waited = !init.IsCompleted) IsLoading.TurnOn();
            await init;
        }
        catch (Exception e) when (TokenSource.IsCancellationRequested && e is OperationCanceledException or FlurlHttpException { InnerException: OperationCanceledException })
        {
            // The component went away while it loaded: its cancelled calls end here.
            return;
        }
        finally
        {
            if (waited) IsLoading.TurnOff();
        }

        await base.OnInitializedAsync();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        _parametersSet.OnNext(Unit.Default);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            Rendered = true;
            await OnFirstAfterRenderAsync();
        }

        while (_afterRender.TryDequeue(out var action))
        {
            await action();
        }

        await base.OnAfterRenderAsync(firstRender);
    }
}
