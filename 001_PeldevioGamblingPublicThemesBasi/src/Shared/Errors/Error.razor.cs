/*
 * Renders the error page that matches the Exception parameter. NotFoundException gets PageNotFound
 * and AuthorizationException gets Unauthorized. Anything else, including a null Exception, goes to
 * Unhandled as its Exception parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Tjt;
using Tjt.AspNetCore.Components;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;

public class Error : BaseComponent
{
    [Parameter] public Exception? Exception { get; set; }
    
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if(Exception is NotFoundException)
        {
            __builder.OpenComponent<PageNotFound>(0);
            __builder.CloseComponent();
        }
        else if(Exception is AuthorizationException)
        {
            __builder.OpenComponent<Unauthorized>(1);
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenComponent<Unhandled>(2);
            __builder.AddAttribute(3, "Exception", Exception);
            __builder.CloseComponent();
        }
    }
}
