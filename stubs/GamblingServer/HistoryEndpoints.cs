// Stand-in for the product's backend: the player's balance and active bonuses, and the paged histories and friends.
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.GameActivities.Dtos;
using Peldevio.Gambling.Models;
using Peldevio.Gambling.Transactions.Dtos;
using Tjt.Models;

namespace GamblingServer;

/// <summary>User balance, transaction, game and bonus history, referred friends. Page 0 and 1 are the first page.</summary>
public static class HistoryEndpoints
{
    public static void MapHistoryEndpoints(this WebApplication app)
    {
        var player = app.MapGroup("").RequirePlayer();
        player.MapPost("/api/application-configuration/user-balance", Balance);
        player.MapGet("/transaction-history/{page:int}", (int page, HttpContext context, GamblingStore store) =>
        {
            lock (store.Sync)
            {
                var (rows, pager) = GamblingStore.PageOf(context.Player().Transactions.OrderByDescending(t => t.CreationTime).ToList(), page);
                return new TransactionHistoryDto { List = rows, Pager = pager };
            }
        });
        player.MapGet("/game-history/{page:int}", (int page, HttpContext context, GamblingStore store) =>
        {
            lock (store.Sync)
            {
                var (rows, pager) = GamblingStore.PageOf(context.Player().Bets.OrderByDescending(b => b.CreationTime).ToList(), page);
                return new GameHistoryDto { List = rows, Pager = pager };
            }
        });
        player.MapGet("/bonus-history/{page:int}", (int page, HttpContext context, GamblingStore store) =>
        {
            lock (store.Sync)
            {
                var (rows, pager) = GamblingStore.PageOf(context.Player().Bonuses.OrderByDescending(b => b.Created).ToList(), page);
                return new BonusHistoryDto { List = rows, Pager = pager };
            }
        });
        player.MapGet("/customers/get-friends/{page:int}", (int page, HttpContext context, GamblingStore store) =>
        {
            var friends = store.FriendsOf(context.Player().UserName);
            lock (store.Sync)
            {
                var (rows, pager) = GamblingStore.PageOf(friends.Select(f => new FriendDto
                {
                    UserName = f.UserName, Registered = f.Registered, Currency = f.Currency,
                    Deposits = [.. Deposits(f).OrderBy(t => t.CreationTime).Select(t => new FriendDepositDto(t.CreditAmountCode, t.CreditAmountValue))]
                }).ToList(), page);
                return new ReferToFriendDto { List = rows, Pager = pager };
            }
        });
    }

    /// <summary>Real and bonus money, money held for pending withdrawals, and the wagering progress of active bonuses.</summary>
    private static UserBalance Balance(HttpContext context, GamblingStore store)
    {
        var account = context.Player();
        lock (store.Sync)
        {
            var active = account.Bonuses.Where(b => b.Status == PostingStatus.Active).ToList();
            var bonusMoney = active.Sum(b => b.BonusAmountValue);
            var code = account.Currency;
            var balance = new UserBalance
            {
                Currency = code, Balance = Currency.Create(code, account.Balance), BonusBalance = Currency.Create(code, bonusMoney),
                TotalInitialBalance = Currency.Create(code, account.Balance + bonusMoney), LockedMoney = Currency.Create(code, account.LockedMoney),
                Locked = account.LockedMoney > 0, HasDeposit = Deposits(account).Any()
            };
            balance.Bonuses.AddRange(active.Select(b => View(b, account.Wagered.GetValueOrDefault(b.Id))));
            return balance;
        }
    }

    private static BonusView View(BonusDto bonus, decimal wagered) => new()
    {
        Id = bonus.Id, DisplayName = bonus.Name, Created = bonus.Created, BonusAmountValue = bonus.BonusAmountValue,
        BonusMoneyPayout = bonus.BonusAmountValue,
        LeftToWager = Math.Max(0, bonus.WageringAmountValue - wagered),
        WageredPercent = bonus.WageringAmountValue > 0 ? Math.Min(100, wagered * 100 / bonus.WageringAmountValue) : 100
    };

    private static IEnumerable<TransactionDto> Deposits(Account account) =>
        account.Transactions.Where(t => t.Action == TransactionAction.Credit && t.Status == TransactionStatus.Processed);
}
