/*
 * Drives the bf-account and merchant-register routes. A shop opens an account, and callbacks from
 * the provider are played by an anonymous client. The balance and withdrawals are then checked
 * against a paid order. Separately, an admin takes a merchant registration through upload,
 * callback, report and binding. The shop, its SKU and the paid order come from OrderTests helpers.
 */
using Xunit;

namespace QuaviNia.XTime.Store.Tests;

[Collection("api")]
public class BfAccountTests(StoreApiFactory factory)
{
    /// <summary>
    /// Both prefixes end in a slash, so sub-paths are appended directly.
    /// </summary>
    private const string Bf = "api/store/store/bf-account/", M = "api/store/admin/merchant-register/";

    [Fact]
    public async Task Shop_opens_an_account_and_withdraws_what_paid_orders_credited()
    {
        // The shop gets one SKU priced 50, which later sets the balance.
        var (staff, sku) = await OrderTests.ShopWithSkuAsync(factory, 50m, 1);
        var open = await staff.SendAsync("POST", Bf + "open", new { name = "Tea Ltd", phone = "138", bankCardNo = "6222" });
        var id = open.GetProperty("id");
        var provider = factory.CreateClient();
        // The notice echoes the applyNo from the open answer as its tradeNo.
        var notice = new { tradeNo = open.GetProperty("applyNo").GetString(), state = "SUCCESS" };
        // A callback naming an unknown register id answers 404.
        await provider.SendAsync("POST", $"api/store/admin/bf-account/register-call-back/{Guid.NewGuid()}", notice, 404);
        // A callback for the real id must succeed, after which the account reads back state
        // SUCCESS.
        await provider.SendAsync("POST", $"api/store/admin/bf-account/register-call-back/{id}", notice);
        Assert.Equal("SUCCESS", (await staff.SendAsync("GET", $"{Bf}open/{id}")).GetProperty("state").GetString());
        await staff.SendAsync("PUT", Bf + "modify", new { registerId = id, phone = "139", bankCardNo = "6223" });
        Assert.Equal("139", (await staff.SendAsync("GET", $"{Bf}{id}")).GetProperty("phone").GetString());
        // The shop is new, so each of the three pages holds exactly the one row from the open.
        foreach (var page in new[] { "page", "config/page", "contract/page" })
        {
            Assert.Equal(1, (await staff.SendAsync("GET", Bf + page)).GetProperty("totalCount").GetInt32());
        }

        // One paid order of the 50 item credits 50. A withdrawal of 51 exceeds that and is refused
        // with 403.
        await OrderTests.PaidOrderAsync(factory, await factory.CustomerAsync(), sku, 1);
        await staff.SendAsync("POST", Bf + "balance/withdrawal", new { amount = 51 }, 403);
        var withdrawal = await staff.SendAsync("POST", Bf + "balance/withdrawal", new { amount = 20 });
        // The balance already shows 50 - 20 = 30 before any callback, so the amount comes off when
        // the withdrawal is requested.
        Assert.Equal(30m, (await staff.SendAsync("GET", Bf + "balance")).GetProperty("balance").GetDecimal());
        // The callback carries the tradeNo from the withdrawal answer; afterwards the first
        // withdrawal on the page reads SUCCESS.
        await provider.SendAsync("POST", $"{Bf}balance/withdrawal-call-back/{id}", new { tradeNo = withdrawal.GetProperty("tradeNo").GetString(), amount = 20, state = "SUCCESS" });
        Assert.Equal("SUCCESS", (await staff.SendAsync("GET", Bf + "balance/withdrawal/page")).GetProperty("items")[0].GetProperty("state").GetString());
        await staff.SendAsync("GET", $"{Bf}balance/withdrawal/{withdrawal.GetProperty("id")}");
    }

    [Fact]
    public async Task Admin_registers_a_merchant_up_to_binding_an_official_account()
    {
        var admin = await factory.AdminAsync();
        // Admin merchant answers wrap their result in "data".
        var open = (await admin.SendAsync("POST", M + "open", new { name = "Tea Ltd", phone = "138" })).GetProperty("data");
        var id = open.GetProperty("id");
        // A multipart form carries the register id and a three-byte file named licence.png.
        var form = new MultipartFormDataContent { { new StringContent(id.ToString()), "id" }, { new ByteArrayContent([1, 2, 3]), "file", "licence.png" } };
        // This upload goes through HttpClient.PostAsync, and its status is checked by hand.
        Assert.Equal(200, (int)(await admin.PostAsync(M + "upload", form)).StatusCode);
        // The callback uses the merchantNo from the open answer as its tradeNo.
        await factory.CreateClient().SendAsync("POST", $"{M}call-back/{id}", new { tradeNo = open.GetProperty("merchantNo").GetString(), state = "SUCCESS" });
        await admin.SendAsync("POST", M + "report", new { id });
        await admin.SendAsync("POST", M + "auth-bind", new { id, appId = "wx0123", bind = true });
        var query = (await admin.SendAsync("GET", $"{M}report/{id}")).GetProperty("data");
        // After report and binding, the query shows state SUCCESS and the bound appId. The file id
        // starts with "F" and the report number with "R".
        Assert.Equal(("SUCCESS", "wx0123"), (query.GetProperty("state").GetString(), query.GetProperty("appId").GetString()));
        Assert.StartsWith("F", query.GetProperty("fileId").GetString());
        Assert.StartsWith("R", query.GetProperty("reportNo").GetString());
    }
}
