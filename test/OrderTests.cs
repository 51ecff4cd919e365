/*
 * Drives the order, payment and refund routes end to end through the shared in-process host. Each
 * test builds its own shops with ShopWithSkuAsync and its own customers, so tests share only the
 * host and its database. Customers create a total order, ask to pay it, and then an
 * unauthenticated client posts the provider notification that the server matches by trade number
 * and amount. PaidOrderAsync runs that whole chain so later tests can start from a paid order.
 * Staff reads of an order's status are the checkpoints between steps.
 */
using System.Text.Json;
using Xunit;

namespace QuaviNia.XTime.Store.Tests;

[Collection("api")]
public class OrderTests(StoreApiFactory factory)
{
    /// <summary>
    /// Route prefixes for the customer app's orders, the staff side's orders and customer refund
    /// requests.
    /// </summary>
    private const string App = "api/store/app/store-orders/", Staff = "api/store/store/store-orders/", Refund = "api/store/app/store-after-sales/refund/";

    /// <summary>
    /// Creates a new shop and a goods item with exactly one SKU at the given price and stock, then
    /// reads the goods detail because the SKU id is taken from there. The SKU code is the first 8
    /// hex digits of a new Guid, so each call gets its own code.
    /// </summary>
    internal static async Task<(HttpClient Staff, Guid SkuId)> ShopWithSkuAsync(StoreApiFactory factory, decimal price, int stock)
    {
        var (staff, _) = await factory.NewShopAsync();
        var goods = await staff.SendAsync("POST", "api/store/store/store-goods",
            new { name = "Tea", skus = new[] { new { skuCode = Guid.NewGuid().ToString("N")[..8], name = "Tea 250g", price, stock } } });
        var detail = await staff.SendAsync("GET", $"api/store/store/store-goods/{goods.GetProperty("id")}");
        return (staff, detail.GetProperty("skus")[0].GetProperty("id").GetGuid());
    }

    private static object Order(params (Guid SkuId, int Quantity)[] lines) =>
        new { items = lines.Select(l => new { skuId = l.SkuId, quantity = l.Quantity }), address = "1 Main St" };

    /// <summary>
    /// `no` names the property of the trade response that holds the trade number, which is
    /// "paymentNo" for payments and "refundNo" for refunds. The amount is passed separately so a
    /// test can report a wrong one.
    /// </summary>
    private static object Notice(JsonElement trade, string no, decimal amount) =>
        new { tradeNo = trade.GetProperty(no).GetString(), amount, state = "SUCCESS" };

    private static Task<JsonElement> PayAsync(HttpClient customer, JsonElement total) =>
        customer.SendAsync("POST", App + "total-order/pay", new { totalOrderNo = total.GetProperty("totalOrderNo").GetString() });

    /// <summary>
    /// The notification repeats the amount from the pay response, so it always matches the charge.
    /// It is posted without a token. The returned element is the first sub-order of the total
    /// order.
    /// </summary>
    internal static async Task<JsonElement> PaidOrderAsync(StoreApiFactory factory, HttpClient customer, Guid skuId, int quantity)
    {
        var total = await customer.SendAsync("POST", App + "total-order", Order((skuId, quantity)));
        var pay = await PayAsync(customer, total);
        await factory.CreateClient().SendAsync("POST", App + "pay-callback/1", Notice(pay, "paymentNo", pay.GetProperty("amount").GetDecimal()));
        return total.GetProperty("orders")[0];
    }

    [Fact]
    public async Task Customer_orders_from_two_shops_and_only_the_matching_notification_pays()
    {
        var (staff, skuA) = await ShopWithSkuAsync(factory, 10m, 5);
        var (_, skuB) = await ShopWithSkuAsync(factory, 2.5m, 5);
        var customer = await factory.CustomerAsync();
        // Two shops in one total order: 2 × 10 + 4 × 2.5 = 30, split into 2 orders.
        var total = await customer.SendAsync("POST", App + "total-order", Order((skuA, 2), (skuB, 4)));
        // Asks for 4 of skuA's 5 units while 2 are already on the unpaid order above; a 403 is
        // expected.
        await customer.SendAsync("POST", App + "total-order", Order((skuA, 4)), 403);
        Assert.Equal((30m, 2), (total.GetProperty("totalAmount").GetDecimal(), total.GetProperty("orders").GetArrayLength()));

        var pay = await PayAsync(customer, total);
        var url = $"{Staff}{total.GetProperty("orders")[0].GetProperty("id")}";
        // A share notification for 29 instead of the 30 due must leave the first order at status
        // 0.
        await factory.CreateClient().SendAsync("POST", App + "share-callback/1", Notice(pay, "paymentNo", 29m));
        Assert.Equal(0, (await staff.SendAsync("GET", url)).GetProperty("status").GetInt32());
        // The pay notification with the full 30 moves the order to status 1.
        await factory.CreateClient().SendAsync("POST", App + "pay-callback/1", Notice(pay, "paymentNo", 30m));
        Assert.Equal(1, (await staff.SendAsync("GET", url)).GetProperty("status").GetInt32());
    }

    [Fact]
    public async Task Staff_change_their_shop_s_orders_as_far_as_the_status_allows()
    {
        var (staff, sku) = await ShopWithSkuAsync(factory, 8m, 3);
        var customer = await factory.CustomerAsync();
        var id = (await customer.SendAsync("POST", App + "total-order", Order((sku, 3)))).GetProperty("orders")[0].GetProperty("id");
        // While the order is still at status 0, staff may change its price, remark and address.
        await staff.SendAsync("PUT", $"{Staff}price/{id}", new { amount = 20 });
        await staff.SendAsync("PUT", $"{Staff}remark/{id}", new { remark = "gift" });
        await staff.SendAsync("PUT", $"{Staff}address/{id}", new { address = "2 Side St" });
        var got = await staff.SendAsync("GET", $"{Staff}{id}");
        Assert.Equal((20m, "gift", "2 Side St"), (got.GetProperty("amount").GetDecimal(), got.GetProperty("remark").GetString(), got.GetProperty("address").GetString()));
        Assert.Equal(1, (await staff.SendAsync("GET", $"{Staff}page?status=0")).GetProperty("totalCount").GetInt32());
        await staff.SendAsync("PUT", $"{Staff}{id}");

        // The second order again takes all 3 units of stock and is paid.
        var paid = (await PaidOrderAsync(factory, customer, sku, 3)).GetProperty("id");
        // Once the order is paid, price edits are refused. The status must also go to 2 before it
        // can go to 3.
        await staff.SendAsync("PUT", $"{Staff}price/{paid}", new { amount = 1 }, 403);
        await staff.SendAsync("PUT", $"{Staff}status/{paid}", new { status = 3 }, 403);
        await staff.SendAsync("PUT", $"{Staff}status/{paid}", new { status = 2 });
        await staff.SendAsync("PUT", $"{Staff}status/{paid}", new { status = 3 });
        // Staff of an unrelated shop get 404 for this order. A customer gets 403 on staff routes.
        await (await factory.NewShopAsync()).Client.SendAsync("GET", $"{Staff}{paid}", status: 404);
        await customer.SendAsync("GET", Staff + "page", status: 403);
    }

    [Fact]
    public async Task Refund_is_applied_for_approved_and_confirmed_by_the_provider()
    {
        var (staff, sku) = await ShopWithSkuAsync(factory, 12m, 1);
        var customer = await factory.CustomerAsync();
        var order = (await PaidOrderAsync(factory, customer, sku, 1)).GetProperty("id");
        // Asking for 13 against a 12 payment is refused, while the exact 12 is accepted.
        await customer.SendAsync("POST", Refund + "apply", new { orderId = order, amount = 13 }, 403);
        var id = (await customer.SendAsync("POST", Refund + "apply", new { orderId = order, amount = 12 })).GetProperty("id");

        // Only an admin may change the after-sale status; the customer's attempt gets 403.
        var url = $"api/store/admin/store-after-sales/status-change/{id}";
        await customer.SendAsync("PUT", url, new { status = 1 }, 403);
        // The approval response carries the refundNo that the provider's callback must quote.
        var approved = await (await factory.AdminAsync()).SendAsync("PUT", url, new { status = 1 });
        await factory.CreateClient().SendAsync("POST", Refund + "callback/1", Notice(approved, "refundNo", 12m));
        // After the confirmed refund, the staff view shows the order at status 5.
        Assert.Equal(5, (await staff.SendAsync("GET", $"{Staff}{order}")).GetProperty("status").GetInt32());
    }
}
