/*
 * Catches exceptions thrown while rendering its child content, logs them, hands them to the
 * exception notifier, and swaps the children for an error page chosen by exception type. Not-found
 * and authorization exceptions get their own pages. Anything else goes to Unhandled, which also
 * wraps the caller's ErrorContent when one is supplied.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Tjt;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;

public class AppErrorBoundary : ErrorBoundaryBase
{
    [Inject] private ILogger<AppErrorBoundary> Logger { get; set; } = default!;
    [Inject] private IExceptionNotifier ExceptionInformer { get; set; } = default!;

    /// <summary>
    /// The boundary base calls this when it catches an exception, before the error view is
    /// rendered. The notifier call is started without being awaited, and the method returns an
    /// already completed task.
    /// </summary>
    protected override Task OnErrorAsync(Exception exception)
    {
        Logger.LogingException(exception);
        ExceptionInformer.NotifyAsync(exception, notify: true);
        
        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (CurrentException is null)
        {
            // Normal rendering
            __builder.AddContent(0, ChildContent);
        }
        else if(CurrentException is NotFoundException)
        {
            // Major errors like 404, 401, etc.
            __builder.OpenComponent<PageNotFound>(1);
            __builder.CloseComponent();
        }
        else if (CurrentException is AuthorizationException)
        {
            __builder.OpenComponent<Unauthorized>(2);
            __builder.CloseComponent();
        }
        else
        {
            // With no ErrorContent, Unhandled shows its own view. Otherwise the caller's fragment
            // is applied to the current exception and passed in as Unhandled's ChildContent.
            if (ErrorContent is null)
            {
                // Unhandled errors, rendered within app layout
                __builder.OpenComponent<Unhandled>(3);
                __builder.AddAttribute(4, "Exception", CurrentException);
                __builder.CloseComponent();    
            }
            else
            {
                __builder.OpenComponent<Unhandled>(5);
                __builder.AddAttribute(6, "Exception", CurrentException);
                __builder.AddAttribute(7, "ChildContent", new RenderFragment(__builder2 =>
                {
                    __builder2.AddContent(8, ErrorContent!(CurrentException!));
                }));
                __builder.CloseComponent();
            }
        }
    }
}
