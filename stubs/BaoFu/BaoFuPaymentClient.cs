// Stand-in for the BaoFu payment provider (宝付, a billing service not reachable here) and the maker's
// client of it: one instance keeps accounts, merchant registrations, payments, refunds and withdrawals
// in memory and answers from that state. What it starts stays PROCESSING until the provider's
// notification {"tradeNo","amount","state"} is posted to the project's callback route and handed to
// NotifyAsync; in a test or a try the caller plays the provider and posts it. An account's balance is
// what its paid payments credited, less refunds and withdrawals (counted from their request on).
using System.Collections.Concurrent;
using System.Text.Json;
using Volo.Abp;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.BaoFu.Payment
{
    public class BaoFuNotification
    {
        public string TradeNo { get; set; }

        public decimal Amount { get; set; }

        public string State { get; set; }
    }

    public class BaoFuTrade : BaoFuNotification
    {
        public string Kind { get; init; }

        public Dictionary<string, decimal> Credits { get; init; }

        public Dictionary<string, string> Data { get; init; }
    }

    public class BaoFuPaymentClient : ISingletonDependency
    {
        public const string Processing = "PROCESSING", Success = "SUCCESS", Fail = "FAIL";

        private readonly ConcurrentDictionary<string, BaoFuTrade> _trades = new();

        private BaoFuTrade Start(string kind, decimal amount, Dictionary<string, decimal> credits, Dictionary<string, string> data = null)
        {
            var no = kind[..2] + DateTime.Now.ToString("yyMMddHHmmss") + Random.Shared.Next(100000, 1000000);
            return _trades[no] = new BaoFuTrade { TradeNo = no, Kind = kind, Amount = amount, State = Processing, Credits = credits, Data = data ?? [] };
        }

        public BaoFuTrade Get(string kind, string tradeNo) =>
            tradeNo != null && _trades.TryGetValue(tradeNo, out var t) && t.Kind == kind ? t : throw new UserFriendlyException($"宝付：{tradeNo} 不存在");

        private BaoFuTrade GetDone(string kind, string tradeNo) =>
            Get(kind, tradeNo) is { State: Success } t ? t : throw new UserFriendlyException($"宝付：{tradeNo} 未成功");

        public decimal GetBalance(string loginNo) => _trades.Values
            .Where(t => t.State == Success || t.State == Processing && t.Kind is "REFUND" or "WITHDRAW")
            .Sum(t => t.Credits.GetValueOrDefault(loginNo));

        private BaoFuTrade Debit(string kind, string loginNo, decimal amount, Dictionary<string, string> data = null) =>
            amount <= GetBalance(loginNo) ? Start(kind, amount, new() { [loginNo] = -amount }, data) : throw new UserFriendlyException("宝付：余额不足");

        /// <summary>
        /// A payment crediting each account (login number) its share.
        /// </summary>
        public BaoFuTrade Pay(Dictionary<string, decimal> credits) => Start("PAY", credits.Values.Sum(), credits);

        public BaoFuTrade Refund(string payNo, string loginNo, decimal amount) =>
            Debit("REFUND", loginNo, amount, new() { ["payNo"] = GetDone("PAY", payNo).TradeNo });

        public BaoFuTrade Withdraw(string loginNo, decimal amount) => Debit("WITHDRAW", loginNo, amount);

        public BaoFuTrade OpenAccount(string loginNo, Dictionary<string, string> data) => Start("ACCOUNT", 0, [], new(data) { ["loginNo"] = loginNo });

        public BaoFuTrade ModifyAccount(string applyNo, Dictionary<string, string> changes)
        {
            var t = GetDone("ACCOUNT", applyNo);
            foreach (var (key, value) in changes)
            {
                t.Data[key] = value;
            }
            return t;
        }

        public BaoFuTrade OpenMerchant(Dictionary<string, string> data) => Start("MERCHANT", 0, [], data);

        public BaoFuTrade Upload(string merchantNo, string fileName, long length)
        {
            var t = Get("MERCHANT", merchantNo);
            t.Data["fileId"] = $"F{Guid.NewGuid():N}"[..13];
            t.Data["file"] = $"{fileName} ({length} B)";
            return t;
        }

        /// <summary>
        /// Reports an opened merchant to the WeChat channel (入驻).
        /// </summary>
        public BaoFuTrade Report(string merchantNo)
        {
            var t = GetDone("MERCHANT", merchantNo);
            t.Data["reportNo"] = $"R{Guid.NewGuid():N}"[..13];
            return t;
        }

        public BaoFuTrade AuthBind(string merchantNo, string appId, bool bind)
        {
            var t = Get("MERCHANT", merchantNo);
            if (!t.Data.ContainsKey("reportNo"))
            {
                throw new UserFriendlyException("宝付：商户未入驻");
            }
            t.Data["appId"] = bind ? appId : null;
            return t;
        }

        /// <summary>
        /// Applies a posted notification to a processing trade of that kind with the same amount;
        /// otherwise nothing changes and the answer is null.
        /// </summary>
        public async Task<BaoFuTrade> NotifyAsync(string kind, Stream body)
        {
            var n = await JsonSerializer.DeserializeAsync<BaoFuNotification>(body, JsonSerializerOptions.Web);
            if (n?.TradeNo == null || !_trades.TryGetValue(n.TradeNo, out var t) || t.Kind != kind
                || t.State != Processing || t.Amount != n.Amount || n.State is not (Success or Fail))
            {
                return null;
            }
            if (kind == "ACCOUNT" && n.State == Success)
            {
                t.Data["contractNo"] = $"CT{Guid.NewGuid():N}"[..14];
            }
            t.State = n.State;
            return t;
        }
    }
}
