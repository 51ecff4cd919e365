// Stand-in for the BaoFu payment provider (宝付, not reachable here) and the maker's client of it, with
// its state in memory. A trade stays PROCESSING until the provider's notification
// {"tradeNo","amount","state"} is posted to the project's callback route, whose request NotifyAsync
// reads; in a test the caller plays the provider.
using System.Collections.Concurrent;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Volo.Abp;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.BaoFu.Payment;

public class BaoFuTrade
{
    public string TradeNo { get; set; }

    public decimal Amount { get; set; }

    public string State { get; set; }

    public string Kind { get; set; }

    /// <summary>
    /// What the trade adds to each account, by login number.
    /// </summary>
    public Dictionary<string, decimal> Credits { get; set; } = [];

    public Dictionary<string, string> Data { get; set; } = [];
}

public class BaoFuPaymentClient(IHttpContextAccessor httpContextAccessor) : ISingletonDependency
{
    public const string Success = "SUCCESS";

    private readonly ConcurrentDictionary<string, BaoFuTrade> _trades = new();

    private static string NewNo(string prefix) => prefix + Guid.NewGuid().ToString("N")[..12].ToUpper();

    /// <summary>
    /// Starts a trade of a kind: PAY, REFUND, WITHDRAW, ACCOUNT (an account application) or MERCHANT.
    /// </summary>
    public BaoFuTrade Start(string kind, decimal amount = 0, Dictionary<string, decimal> credits = null, Dictionary<string, string> data = null)
    {
        var t = new BaoFuTrade { TradeNo = NewNo(kind[..2]), Kind = kind, Amount = amount, State = "PROCESSING", Credits = credits ?? [], Data = data ?? [] };
        return _trades[t.TradeNo] = t;
    }

    public BaoFuTrade Get(string kind, string tradeNo, bool succeeded = false) =>
        _trades.GetValueOrDefault(tradeNo ?? "") is { } t && t.Kind == kind && (!succeeded || t.State == Success)
            ? t : throw new UserFriendlyException($"宝付：没有成功的 {tradeNo}");

    /// <summary>
    /// What paid payments credited, less refunds and withdrawals from their request on.
    /// </summary>
    public decimal GetBalance(string loginNo) => _trades.Values
        .Where(t => t.State == Success || t.State == "PROCESSING" && t.Kind is "REFUND" or "WITHDRAW")
        .Sum(t => t.Credits.GetValueOrDefault(loginNo));

    public BaoFuTrade Debit(string kind, string loginNo, decimal amount) =>
        amount <= GetBalance(loginNo) ? Start(kind, amount, new() { [loginNo] = -amount }) : throw new UserFriendlyException("宝付：余额不足");

    public BaoFuTrade Set(string kind, string tradeNo, bool succeeded, string key, string value)
    {
        var t = Get(kind, tradeNo, succeeded);
        t.Data[key] = value;
        return t;
    }

    public BaoFuTrade Upload(string merchantNo) => Set("MERCHANT", merchantNo, false, "fileId", NewNo("F"));

    /// <summary>
    /// Reports an opened merchant to the WeChat channel (入驻).
    /// </summary>
    public BaoFuTrade Report(string merchantNo) => Set("MERCHANT", merchantNo, true, "reportNo", NewNo("R"));

    /// <summary>
    /// Applies the posted notification to a processing trade of that kind with the same amount; otherwise
    /// nothing changes and the answer is null.
    /// </summary>
    public async Task<BaoFuTrade> NotifyAsync(string kind)
    {
        var n = await JsonSerializer.DeserializeAsync<BaoFuTrade>(httpContextAccessor.HttpContext!.Request.Body, JsonSerializerOptions.Web);
        if (_trades.GetValueOrDefault(n?.TradeNo ?? "") is not { State: "PROCESSING" } t || t.Kind != kind || t.Amount != n.Amount || n.State is not (Success or "FAIL"))
        {
            return null;
        }
        if (kind == "ACCOUNT")
        {
            t.Data["contractNo"] = NewNo("CT");
        }
        t.State = n.State;
        return t;
    }
}
