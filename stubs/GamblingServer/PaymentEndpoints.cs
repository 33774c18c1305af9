// Stand-in for the product's backend: payment methods, their forms, deposit sessions (to the plain cashier page, which
// takes no payment) and withdrawals (pending, held from the balance).
using System.Text.Json;
using System.Text.Json.Nodes;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Limits.Dtos;
using Peldevio.Gambling.Payments.Dtos;
using Peldevio.Payment.Gateway;
using Tjt.Payment.Gateway.WebAssembly;

namespace GamblingServer;

/// <summary>payments/gateway/*.</summary>
public static class PaymentEndpoints
{
    /// <summary>The form type of each provider view; a method of any other view uses <see cref="AmountInput"/>.</summary>
    private static readonly Dictionary<string, Type> Forms = new()
    {
        ["Aninda"] = typeof(Aninda), ["Coinpay"] = typeof(Coinpay), ["Identity"] = typeof(IdentityPaymentInput), ["Paygate"] = typeof(Paygate)
    };

    public static void MapPaymentEndpoints(this WebApplication app)
    {
        app.MapGet("/payments/gateway/{action}", (string action, HttpContext context, GamblingStore store) =>
            ActionOf(action) is not { } a ? Results.NotFound() : Results.Json(new PaymentMethodListDto
            {
                Payments = [.. store.PaymentMethods.Where(m => m.Actions.ContainsKey(a)).Select(m => new PaymentGatewayMethod
                {
                    Name = m.Method.Name, Gateway = m.Method.Gateway, Title = m.Method.Title, Icon = m.Method.Icon,
                    Limit = m.LimitFor(a, CurrencyOf(context, store))
                })]
            }));
        app.MapGet("/api/payments/gateway/{action}/{gateway}/{name}", Form);
        app.MapGroup("").RequirePlayer().MapPost("/api/payments/gateway/{action}", Session);
    }

    /// <summary>The method's form (of the type its view binds) with the limits in the player's currency.</summary>
    private static IResult Form(string action, string gateway, string name, HttpContext context, GamblingStore store)
    {
        var method = store.PaymentMethods.FirstOrDefault(m => m.Method.Gateway == gateway && m.Method.Name == name);
        if (ActionOf(action) is not { } a || method is null || !method.Actions.TryGetValue(a, out var seed))
            return Refusal.Of($"The payment method '{name}' is not offered for {action}.");
        var type = typeof(PaymentMethod<>).MakeGenericType(Forms.GetValueOrDefault(method.View, typeof(AmountInput)));
        var body = new JsonObject
        {
            ["form"] = JsonNode.Parse(seed.Form.GetRawText()),
            ["limit"] = JsonSerializer.SerializeToNode(method.LimitFor(a, CurrencyOf(context, store)), JsonSerializerOptions.Web)
        };
        return Results.Json(body.Deserialize(type, JsonSerializerOptions.Web));
    }

    /// <summary>A deposit gets a cashier session; a withdrawal within the balance becomes a pending transaction.</summary>
    private static IResult Session(string action, PaymentInput input, HttpContext context, GamblingStore store)
    {
        if (ActionOf(action) is not { } a)
            return Results.NotFound();
        var account = context.Player();
        var gateway = input.Gateway ?? input.PaymentGateway;
        var name = input.Method ?? input.Name ?? input.PaymentMethod;
        var method = store.PaymentMethods.FirstOrDefault(m => m.Method.Gateway == gateway && m.Method.Name == name && m.Actions.ContainsKey(a));
        if (method is null)
            return Refusal.Of($"The payment method '{name}' is not offered for {action}.");
        var limit = method.LimitFor(a, account.Currency);
        if (input.Amount is not { } amount || amount < limit.MinValue || amount > limit.MaxValue)
            return Refusal.Of($"The amount must be between {limit.MinValue} and {limit.MaxValue} {limit.Currency}.", "amount");

        if (a == PaymentAction.Deposit)
            return Results.Json(new PaymentClientResult { Url = $"{context.Origin()}/cashier/{store.StartDeposit(account, method, amount)}" });

        lock (store.Sync)
        {
            if (amount > account.Balance)
                return Refusal.Of("Insufficient balance.", "amount");
            account.Balance -= amount;
            account.LockedMoney += amount;
            account.AddTransaction(TransactionAction.Debit, TransactionStatus.Pending, amount, method.Method.Icon);
        }
        return Results.Json(new PaymentClientResult());
    }

    /// <summary>The action of a path segment, in any letter case ("deposit", "Withdraw").</summary>
    private static PaymentAction? ActionOf(string action) => Enum.TryParse<PaymentAction>(action, true, out var a) ? a : null;

    private static string CurrencyOf(HttpContext context, GamblingStore store) => context.FindPlayer()?.Currency ?? store.Site.Currencies[0];

    /// <summary>The bodies the payment views post: the gateway and method come under different names per view.</summary>
    private record PaymentInput(string? Gateway, string? PaymentGateway, string? Method, string? Name, string? PaymentMethod, decimal? Amount);
}

/// <summary>A payment method of data/payments.json: the view that shows it, and per action its limits and form.</summary>
public record PaymentMethodSeed(string View, PaymentGatewayMethod Method, Dictionary<PaymentAction, PaymentActionSeed> Actions)
{
    /// <summary>The limits of <paramref name="action"/> in <paramref name="currency"/>, else in the first currency listed.</summary>
    public LimitDto LimitFor(PaymentAction action, string currency) =>
        Actions[action].Limits.FirstOrDefault(l => l.Currency == currency) ?? Actions[action].Limits[0];
}

/// <summary>The limits (one per currency) and the form of a payment method for one action.</summary>
public record PaymentActionSeed(List<LimitDto> Limits, JsonElement Form);
