/*
 * Renders the banking history page by hand-written render-tree calls. The header shows the current
 * menu's icon and name when one is set. A page alert follows, then a loading indicator that wraps
 * a grid of transaction cards and a pager. Each card shows the id, a date, a status icon, an
 * action image and both amounts, with the credit amount colored by status. History, CurrentMenu,
 * IsLoading, L and OnPageChanged are not declared in this class, so they come from
 * BaseTransactionHistoryPage, which loads the data and handles paging.
 */
namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile;

using Basic.Pages.Profile;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Transactions.Dtos;
using System;
using System.Collections.Generic;
using System.Extensions;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.Models;

/// <summary>
/// This class supplies only the markup; the page's data and behaviour are inherited.
/// </summary>
[Route("/profile/banking-history")]
public class TransactionHistoryPage : BaseTransactionHistoryPage
{
    /// <summary>
    /// Sequence numbers are fixed per source position so the diff can match elements between
    /// renders. Inside the loop every card reuses the same numbers, and SetKey tells the cards
    /// apart.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "container p-4 xl:px-6 xl:mt-24 space-y-6");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "flex justify-center items-center");

        // The outer flex div is emitted whether or not a menu is known; only its icon and heading
        // are conditional.
        if (CurrentMenu is not null)
        {
            __builder.OpenComponent<Peldevio.Gambling.Public.Themes.Basic.Shared.CircleIcon>(4);
            // Passes the first case of the menu's icon value as a string.
            __builder.AddAttribute(5, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(CurrentMenu?.Icon.AsT0));
            __builder.AddAttribute(6, "Size", Peldevio.Gambling.Icons.GamingIconSize.Sm);
            __builder.CloseComponent();
            __builder.OpenElement(7, "h4");
            __builder.AddAttribute(8, "class", "text-center my-6");
            __builder.AddContent(9, CurrentMenu?.DisplayName);
            __builder.CloseElement();
        }

        __builder.CloseElement();

        __builder.AddMarkupContent(10, "\r\n\r\n    ");
        __builder.OpenComponent<Tjt.AspNetCore.WebAssembly.Theming.Components.PageAlert>(11);
        __builder.CloseComponent();
        __builder.AddMarkupContent(12, "\r\n\r\n    ");
        __builder.OpenComponent<Tjt.AspNetCore.WebAssembly.Theming.Components.LoadingIndicator>(13);
        __builder.AddAttribute(14, "FadeIn", true);
        // Initializing is true only while History is still null, while Visible follows the current
        // IsLoading value.
        __builder.AddAttribute(15, "Initializing", History == null);
        __builder.AddAttribute(16, "Class", "min-h-half space-y-6");
        __builder.AddAttribute(17, "Visible", this.IsLoading.Value);
        __builder.AddAttribute(18, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
        {
            // An empty list shows the localized "NoTransactions" row, but the grid container and
            // pager below are still rendered.
            if (History.List.Count == 0)
            {
                __builder3.OpenElement(19, "div");
                __builder3.AddAttribute(20, "class", "grid gap-4 my-2 px-4 py-2 rounded-md grid-cols-2 bg-white/10");
                __builder3.AddContent(21, L["NoTransactions"].Value);
                __builder3.CloseElement();
            }

            __builder3.OpenElement(22, "div");
            __builder3.AddAttribute(23, "class", "grid lg:grid-cols-2 xl:grid-cols-4 gap-2 lg:gap-4");

            foreach (TransactionDto transaction in History.List)
            {
                __builder3.OpenElement(
                    24,
                    "div"
                );
                __builder3.AddAttribute(25, "class", "flex gap-4 px-4 py-2 rounded-md bg-white/10 relative");
                // Keys each card by InternalId so that, when a new page arrives, cards are matched
                // to transactions rather than to positions.
                __builder3.SetKey(transaction.InternalId);

                __builder3.OpenElement(26, "div");
                __builder3.AddAttribute(27, "class", "flex flex-col gap-1 grow");
                __builder3.OpenElement(28, "span");
                __builder3.AddContent(29, "#");
                __builder3.AddContent(30, transaction.InternalId.TruncateFromBeginning(12));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(31, "\r\n                        ");
                __builder3.OpenElement(32, "span");
                __builder3.AddAttribute(33, "class", "text-xs text-white/40");
                // Shows the completion time when set, otherwise the creation time, formatted as
                // day.month.year with a 24-hour clock.
                __builder3.AddContent(34, (transaction.Completed ?? transaction.CreationTime).ToString("dd.MM.yyyy HH:mm"));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(35, "\r\n                        ");
                __builder3.OpenElement(36, "i");

                // Status grouping: Processed, Received and ReceivedCreditFailed count as success
                // (green check). Failed, Rejected, Cancelled and CancelFailed count as failure
                // (red cross). Any other status shows the primary-colored pause icon. The same
                // grouping is repeated for the credit amount below, so both must be changed
                // together.
                __builder3.AddAttribute(37, "class",
                    "fa-solid text-xl " + (
                        transaction.Status is TransactionStatus.Processed or TransactionStatus.Received or TransactionStatus.ReceivedCreditFailed
                            ? "text-success fa-circle-check"
                            : transaction.Status is TransactionStatus.Failed or TransactionStatus.Rejected or TransactionStatus.Cancelled or TransactionStatus.CancelFailed
                                ? "text-error fa-circle-xmark"
                                : "text-primary fa-circle-pause"
                    )
                );
                __builder3.CloseElement();
                __builder3.CloseElement();

                __builder3.AddMarkupContent(38, "\r\n\r\n                    ");
                __builder3.OpenElement(39, "div");
                __builder3.AddAttribute(40, "class", "flex flex-col gap-1 ");
                __builder3.OpenElement(41, "div");
                __builder3.AddAttribute(42, "class", "self-end flex ");
                __builder3.OpenElement(43, "div");
                __builder3.AddAttribute(44, "class", "absolute top-0 right-1/4 w-24 h-full bg-contain -z-10 bg-pos-center bg-no-repeat");
                // Debits show the debit icon and every other action shows the credit icon. The
                // base has already made each icon a full address under {CdnUrl}/img/.
                __builder3.AddAttribute(45, "style", $"background-image: url('{(transaction.Action == TransactionAction.Debit ? transaction.DebitIcon : transaction.CreditIcon)}');");
                __builder3.CloseElement();

                __builder3.AddMarkupContent(46, "\r\n                            ");
                __builder3.OpenElement(47, "span");
                __builder3.AddAttribute(48, "class", "text-right");
                // Debit side of the transaction, formatted by building a Currency from its code
                // and value and casting it to string.
                __builder3.AddContent(
                    49,
                    (string)Currency.Create(
                        transaction.DebitAmountCode,
                        transaction.DebitAmountValue
                    )
                );
                __builder3.CloseElement();
                __builder3.CloseElement();

                __builder3.AddMarkupContent(50, "\r\n\r\n                        ");
                __builder3.OpenElement(51, "span");
                __builder3.AddAttribute(52, "class", "text-right");
                // The action's enum name is used directly as the localization key.
                __builder3.AddContent(53, L[transaction.Action.ToString()].Value);
                __builder3.CloseElement();

                __builder3.AddMarkupContent(54, "\r\n\r\n                        ");
                __builder3.OpenElement(55, "div");
                __builder3.AddAttribute(56, "class", "self-end");
                __builder3.OpenElement(57, "span");

                // Colors the credit amount with the same success, failure and pending grouping as
                // the status icon above.
                __builder3.AddAttribute(58, "class",
                    "text-right font-bold " + (
                        transaction.Status is TransactionStatus.Processed or TransactionStatus.Received or TransactionStatus.ReceivedCreditFailed
                            ? "text-success"
                            : transaction.Status is TransactionStatus.Failed or TransactionStatus.Rejected or TransactionStatus.Cancelled or TransactionStatus.CancelFailed
                                ? "text-error"
                                : "text-primary"
                    )
                );
                // Credit side, formatted the same way as the debit amount from its own code and
                // value.
                __builder3.AddContent(
                    59,
                    (string)Currency.Create(
                        transaction.CreditAmountCode,
                        transaction.CreditAmountValue
                    )
                );
                __builder3.CloseElement();
                __builder3.CloseElement();
                __builder3.CloseElement();

                __builder3.CloseElement();
            }

            __builder3.CloseElement();

            __builder3.AddMarkupContent(60, "\r\n\r\n        ");
            __builder3.OpenElement(61, "div");
            __builder3.AddAttribute(62, "class", "mt-2");
            __builder3.OpenComponent<Peldevio.Gambling.Public.Themes.Basic.Shared.HtmlPager>(63);
            // The pager reads its state from History.Pager and reports the chosen page number to
            // OnPageChanged.
            __builder3.AddAttribute(64, "Pager", History.Pager);
            __builder3.AddAttribute(65, "OnPageChanged", EventCallback.Factory.Create<int>(this, OnPageChanged));
            __builder3.CloseComponent();
            __builder3.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
