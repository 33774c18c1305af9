/*
 * Base for the transaction history page: it reads the CDN base URL from settings, then loads a
 * page of transactions. Each item's icon names are turned into full image URLs under that base.
 */
using System.Extensions;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Transactions.Dtos;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;

[Authorize]
public abstract class BaseTransactionHistoryPage : BasePage
{
    protected TransactionHistoryDto History;
    
    protected string CdnUrl;
    private int _currentPage;

    protected override async Task OnInitAsync()
    {
        // Must be set before LoadAsync, since the factory prefixes the icons with it; a null
        // setting yields paths starting with "/img/".
        CdnUrl = await SettingProvider.GetOrNullAsync("CdnUrl");
        await LoadAsync();

        await base.OnInitAsync();
    }

    private async Task LoadAsync()  
    {
        IsLoading.TurnOn();

        try
        {
            History = await StateService.GetOrAddValue(nameof(TransactionHistoryDto), async () =>
           {
               var transaction = await Http
                   .Request("transaction-history")
                   .AppendPathSegment(_currentPage)
                   .GetJsonAsync<TransactionHistoryDto>(cancellationToken: TokenSource.Token);

               foreach (var item in transaction.List)
               {
                   // For example, CdnUrl "cdn" and DebitIcon "a.png" give "cdn/img/a.png".
                   item.DebitIcon = CdnUrl + "/img/" + item.DebitIcon;
                   item.CreditIcon = CdnUrl + "/img/" + item.CreditIcon;
               }

               return transaction;
           });
        }
        catch (Exception e)
        {
            // On failure History is reset to an empty DTO so no earlier page stays visible; the
            // finally block turns IsLoading off in every case.
            History = new TransactionHistoryDto();
            await AlertErrorAsync(e);
        }
        finally
        {
            IsLoading.TurnOff();  
        }
    }

    protected async Task OnPageChanged(int page)
    {
        _currentPage = page;

        await LoadAsync();
    }
}
