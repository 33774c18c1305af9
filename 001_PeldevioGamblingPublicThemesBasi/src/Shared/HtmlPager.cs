/*
 * Shows a paging bar for a grid, made of a localized range summary plus Previous and Next buttons,
 * and draws it only when the bound pager has more than one page. A click goes through NavigateTo.
 * That method clamps the target page to the valid range, writes it into the shared pager object in
 * place, and then passes the new page number to the parent through OnPageChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Peldevio.Gambling.Dtos;

using OneOf.Types;

using Reactive.Bindings;

using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

using Tjt.AspNetCore.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public class HtmlPager: BaseView
{
    protected enum Page
    {
        First,
        Previous,
        Next,
        Last
    }

    private readonly AsyncReactiveCommand<Page> _pageCommand;

    public HtmlPager()
    {
        _pageCommand = new AsyncReactiveCommand<Page>().WithSubscribe(NavigateTo).DisposeWith(this);
    }

    /// <summary>
    /// Builds the localized range text from the first row shown, the last row shown and the total
    /// row count. With CurrentPage 3, RowsPerPage 10 and TotalRows 25 it passes 21, 25 and 25; the
    /// Min stops the last page from reporting more rows than exist.
    /// </summary>
    private string Info
    {
        get
        {
            return Pager == null
                ? "Table==null"
                : L["PagerInfo{0}{1}{2}",
                    $"{(Pager.CurrentPage - 1) * Pager.RowsPerPage + 1}",
                    $"{Math.Min(Pager.CurrentPage * Pager.RowsPerPage,  Pager.TotalRows)}",
                    $"{Pager.TotalRows}"];
        }
    }

    [Parameter]
    public GridPagerDto? Pager { get; set; }

    [Parameter]
    public EventCallback<int> OnPageChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // A single page needs no navigation, so nothing at all is rendered in that case.
        if (Pager != null && Pager.TotalPages > 1)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "flex flex-col items-center");
            __builder.OpenElement(2, "span");
            __builder.AddAttribute(3, "class", "text-sm text-gray-200");
            __builder.AddContent(4, Info);
            __builder.CloseElement();
            __builder.AddMarkupContent(5, "\r\n\r\n        ");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "inline-flex mt-2 xs:mt-0");

            __builder.OpenElement(8, "button");
            // Previous is disabled on page one and Next is disabled on the last page, so the
            // clamping in NavigateTo is a second guard.
            __builder.AddAttribute(9, "disabled", Pager.CurrentPage <= 1);

            __builder.AddAttribute(10, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this,
                     () => NavigateTo(Page.Previous)));
            __builder.AddAttribute(11, "class", "inline-flex items-center py-2 px-4 gap-x-2 text-sm font-medium text-primary-text bg-primary rounded-l hover:opacity-50");
            __builder.AddMarkupContent(12, "<i class=\"fa-solid fa-arrow-left\"></i>\r\n                ");
            __builder.AddContent(13, L["PagerPrevious"]);
            __builder.CloseElement();
            __builder.AddMarkupContent(14, "\r\n            ");
            __builder.OpenElement(15, "button");
            __builder.AddAttribute(16, "disabled", Pager.CurrentPage >= Pager.TotalPages);

            __builder.AddAttribute(17, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this,
                     () => NavigateTo(Page.Next)));
            __builder.AddAttribute(18, "class", "inline-flex items-center py-2 px-4 gap-x-2 text-sm font-medium text-primary-text bg-primary rounded-r border-0 border-l border-primary-darken hover:bg-opacity-50 ");
            __builder.AddContent(19, L["PagerNext"]);
            __builder.AddMarkupContent(20, "\r\n                <i class=\"fa-solid fa-arrow-right\"></i>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }

    /// <summary>
    /// Works out the target page from the current one. Previous falls into the default branch and
    /// never goes below 1, Next never exceeds TotalPages, and Last yields at least 1 even when
    /// TotalPages is 0.
    /// </summary>
    private async Task NavigateTo(Page page)
    {
        var currentPage = 1;
        switch (page)
        {
            case Page.First:
                currentPage = 1;

                break;
            case Page.Last:
                currentPage = Math.Max(1, Pager.TotalPages);

                break;
            case Page.Next:
                currentPage = Math.Min(Pager.TotalPages, Pager.CurrentPage + 1);

                break;
            default:
                currentPage = Math.Max(1, Pager.CurrentPage - 1);

                break;
        }

        // The pager object is updated before the callback fires, so a parent that reads Pager
        // during the callback already sees the new page.
        Pager.CurrentPage = currentPage;

        if (OnPageChanged.HasDelegate)
        {
            await OnPageChanged.InvokeAsync(currentPage);
        }
    }
}
