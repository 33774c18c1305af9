// Stand-in for the product's backend: the in-memory state, seeded from the JSON files in data/.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Cms.Content;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Cms.Posts;
using Peldevio.Gambling.Cms.Sites;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Dtos;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.GameActivities.Dtos;
using Peldevio.Gambling.Transactions.Dtos;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.WebAssembly.Localization;

namespace GamblingServer;

/// <summary>
/// Everything the stand-in server knows: site, texts, CMS content, games, bonuses, payment methods and accounts.
/// Seeded once from data/*.json; accounts and money change in memory only. Mutations lock <see cref="Sync"/>.
/// </summary>
public class GamblingStore
{
    private static readonly JsonSerializerOptions SeedOptions = new(JsonSerializerDefaults.Web)
    {
        AllowOutOfOrderMetadataProperties = true,
        Converters = { new JsonStringEnumConverter() }
    };

    private readonly Dictionary<Guid, Account> _accounts;
    private readonly HashSet<string> _signedOut = [];
    private readonly Dictionary<string, (Account account, TransactionDto transaction, string method)> _deposits = [];
    private readonly ILogger<GamblingStore> _logger;

    public GamblingStore(IWebHostEnvironment environment, ILogger<GamblingStore> logger)
    {
        _logger = logger;
        var folder = Path.Combine(environment.ContentRootPath, "data");
        T Read<T>(string file) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(folder, file)), SeedOptions)!;

        Site = Read<SiteSeed>("site.json");
        Texts = Read<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>("texts.json");
        var cms = Read<CmsSeed>("cms.json");
        Pages = new List<RoutedContentBaseDto>()
            .Concat(cms.LandingPages).Concat(cms.StandardPages).Concat(cms.AboutPages).Concat(cms.HelpPages).Concat(cms.BlogPages)
            .Concat(cms.NewsPosts).Concat(cms.StandardPosts)
            .ToDictionary(p => p.Slug, StringComparer.OrdinalIgnoreCase);
        FrameTemplate = cms.FramePages[0];
        Posts = [.. cms.NewsPosts.Concat<PostBaseDto>(cms.StandardPosts).OrderByDescending(p => p.Published)];
        Errors = cms.Errors;
        var games = Read<GamesSeed>("games.json");
        Games = games.Games;
        TopGames = games.Top;
        Sportsbooks = games.Sportsbooks;
        Bonuses = Read<List<BonusTemplateDto>>("bonuses.json");
        PaymentMethods = Read<List<PaymentMethodSeed>>("payments.json");
        _accounts = Read<List<Account>>("accounts.json").ToDictionary(a => a.Id);
    }

    /// <summary>The lock for every change of accounts and money.</summary>
    public object Sync { get; } = new();

    public SiteSeed Site { get; }

    /// <summary>Texts by culture, resource and key.</summary>
    public Dictionary<string, Dictionary<string, Dictionary<string, string>>> Texts { get; }

    /// <summary>Pages and posts by slug.</summary>
    public Dictionary<string, RoutedContentBaseDto> Pages { get; }

    /// <summary>The page that frames a game at /casino/{game id}.</summary>
    public FramePageDto FrameTemplate { get; }

    /// <summary>All posts, newest first.</summary>
    public List<PostBaseDto> Posts { get; }

    public List<ErrorContentDto> Errors { get; }

    public List<GameListInfo> Games { get; }

    /// <summary>The server ids of the top games, in order.</summary>
    public List<string> TopGames { get; }

    public List<GameListInfo> Sportsbooks { get; }

    public List<BonusTemplateDto> Bonuses { get; }

    public List<PaymentMethodSeed> PaymentMethods { get; }

    public Account? FindAccount(Guid id)
    {
        lock (Sync) return _accounts.GetValueOrDefault(id);
    }

    /// <summary>The account with this user name or e-mail address (case-insensitive).</summary>
    public Account? FindAccount(string? userNameOrEmail)
    {
        lock (Sync)
            return _accounts.Values.FirstOrDefault(a => string.Equals(a.UserName, userNameOrEmail, StringComparison.OrdinalIgnoreCase)
                                                        || string.Equals(a.Email, userNameOrEmail, StringComparison.OrdinalIgnoreCase));
    }

    public void AddAccount(Account account)
    {
        lock (Sync) _accounts.Add(account.Id, account);
    }

    /// <summary>The accounts that registered from a browser carrying <paramref name="userName"/>'s referral link.</summary>
    public List<Account> FriendsOf(string userName)
    {
        lock (Sync) return [.. _accounts.Values.Where(a => a.ReferredBy == userName).OrderByDescending(a => a.Registered)];
    }

    public void SignOut(string token)
    {
        lock (Sync) _signedOut.Add(token);
    }

    public bool IsSignedOut(string token)
    {
        lock (Sync) return _signedOut.Contains(token);
    }

    /// <summary>Stands in for sending an SMS or an e-mail: the message goes to the server log.</summary>
    public void Deliver(string to, string message) => _logger.LogWarning("Message to {To}: {Message}", to, message);

    /// <summary>Starts a deposit: a pending transaction whose cashier session id is returned.</summary>
    public string StartDeposit(Account account, PaymentMethodSeed method, decimal amount)
    {
        lock (Sync)
        {
            var transaction = account.AddTransaction(TransactionAction.Credit, TransactionStatus.Pending, amount, method.Method.Icon);
            _deposits[transaction.InternalId] = (account, transaction, method.Method.Title);
            return transaction.InternalId;
        }
    }

    public (TransactionDto transaction, string method)? FindPendingDeposit(string id)
    {
        lock (Sync) return _deposits.TryGetValue(id, out var d) ? (d.transaction, d.method) : null;
    }

    /// <summary>Ends a cashier session unpaid: the pending deposit becomes cancelled.</summary>
    public void CancelDeposit(string id)
    {
        lock (Sync)
        {
            if (!_deposits.Remove(id, out var deposit))
                return;
            deposit.transaction.Status = TransactionStatus.Cancelled;
            deposit.transaction.Completed = DateTime.UtcNow;
        }
    }

    /// <summary>Credits a processed deposit to an account. Only the tests call this: the client cannot.</summary>
    public void Credit(string userName, decimal amount)
    {
        var account = FindAccount(userName) ?? throw new ArgumentException($"No account '{userName}'.", nameof(userName));
        lock (Sync)
        {
            account.AddTransaction(TransactionAction.Credit, TransactionStatus.Processed, amount, "bank.png");
            account.Balance += amount;
        }
    }

    /// <summary>Page <paramref name="page"/> (0 and 1 are the first) of <paramref name="rows"/>, with its pager.</summary>
    public static (List<T> rows, GridPagerDto pager) PageOf<T>(IReadOnlyCollection<T> rows, int page, int size = 10)
    {
        var pages = Math.Max(1, (rows.Count + size - 1) / size);
        var current = Math.Clamp(page, 1, pages);
        return ([.. rows.Skip((current - 1) * size).Take(size)],
            new GridPagerDto { CurrentPage = current, RowsPerPage = size, TotalRows = rows.Count, TotalPages = pages });
    }

    /// <summary>A deep copy, for content that a request fills in.</summary>
    public static T Clone<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, SeedOptions), SeedOptions)!;

    /// <summary>A stable id made from a text (for content made on request).</summary>
    public static Guid IdOf(string text) => new(MD5.HashData(Encoding.UTF8.GetBytes(text)));
}

/// <summary>A player account as this stand-in keeps it (data/accounts.json holds the seeded ones).</summary>
public class Account
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string UserName { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    /// <summary>Salted hash, see <see cref="Passwords"/>.</summary>
    public string PasswordHash { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;
    public string Role { get; set; } = "player";
    public DateTime Registered { get; set; } = DateTime.UtcNow;
    public bool EmailConfirmed { get; set; }
    /// <summary>The player whose referral link this account came from.</summary>
    public string? ReferredBy { get; set; }
    public DateTime? ExcludedUntil { get; set; }
    /// <summary>Personal details and settings; Email mirrors <see cref="Email"/>.</summary>
    public ProfileDto Profile { get; set; } = new();
    /// <summary>Real money available.</summary>
    public decimal Balance { get; set; }
    /// <summary>Money of pending withdrawals.</summary>
    public decimal LockedMoney { get; set; }
    public List<TransactionDto> Transactions { get; set; } = [];
    public List<GameActivityDto> Bets { get; set; } = [];
    public List<BonusDto> Bonuses { get; set; } = [];
    /// <summary>The amount wagered so far on each bonus, by bonus id.</summary>
    public Dictionary<Guid, decimal> Wagered { get; set; } = [];

    /// <summary>Codes and tokens sent to the player and not used yet, by purpose ("login", "phone:44 7700", "email", "reset").</summary>
    [JsonIgnore]
    public Dictionary<string, string> Codes { get; } = [];

    public TransactionDto AddTransaction(TransactionAction action, TransactionStatus status, decimal amount, string icon)
    {
        var now = DateTime.UtcNow;
        var transaction = new TransactionDto
        {
            InternalId = Guid.NewGuid().ToString("N"), Action = action, Status = status, CreationTime = now,
            Completed = status == TransactionStatus.Processed ? now : null,
            DebitAmountCode = Currency, DebitAmountValue = amount, CreditAmountCode = Currency, CreditAmountValue = amount,
            DebitIcon = icon, CreditIcon = icon
        };
        Transactions.Add(transaction);
        return transaction;
    }
}

/// <summary>data/site.json: tenant, settings, languages, currencies, countries, site and navigation.</summary>
public record SiteSeed(TenantSeed Tenant, Dictionary<string, string?> Settings, List<LanguageDto> Languages, List<string> Currencies,
    List<CountryDto> Countries, GamblingSiteDto Site, NavigationDto Navigation);

public record TenantSeed(string Id, string Name, string Title, string Description);

/// <summary>data/cms.json: pages and posts by type, and the error contents.</summary>
public record CmsSeed(List<LandingPageDto> LandingPages, List<StandardPageDto> StandardPages, List<AboutPageDto> AboutPages,
    List<HelpPageDto> HelpPages, List<BlogPageDto> BlogPages, List<FramePageDto> FramePages, List<NewsPostDto> NewsPosts,
    List<StandardPostDto> StandardPosts, List<ErrorContentDto> Errors);

/// <summary>data/games.json: the casino catalogue, the top games and the sportsbooks.</summary>
public record GamesSeed(List<GameListInfo> Games, List<string> Top, List<GameListInfo> Sportsbooks);

/// <summary>The error envelope of a refused call: {"error":{"code","message","details","validationErrors":[{"message","members"}]}}.</summary>
public static class Refusal
{
    public static IResult Of(string message, string? member = null, int status = StatusCodes.Status400BadRequest) =>
        Results.Json(new
        {
            error = new
            {
                code = (string?)null,
                message,
                details = (string?)null,
                validationErrors = member is null ? null : new[] { new { message, members = new[] { member } } }
            }
        }, statusCode: status);
}
