/*
 * Tests shops, shop membership and shop customers across the admin, staff, app and public routes,
 * all on the shared host. Values are compared as strings through Get, so ids, numbers and text can
 * be checked the same way. WeChatAsync signs in with a caller-chosen code, so a test can sign in
 * again as the same WeChat user after that user's membership changes. Each test creates its own
 * shops and customers with random names, so filters by name or store find only its rows.
 */
using System.Text.Json;
using Xunit;

namespace QuaviNia.XTime.Store.Tests;

[Collection("api")]
public class StoreTests(StoreApiFactory factory)
{
    /// <summary>
    /// Info resolves an invite code to its shop and channel. Both staff and customer clients call
    /// it.
    /// </summary>
    private const string Admin = "api/store/admin/", Staff = "api/store/store/", App = "api/store/app/", Info = App + "store-users/invite-store-info?code=";

    /// <summary>
    /// JsonElement.ToString gives a string's value without quotes and a number's raw text. For
    /// example, totalCount 1 becomes "1".
    /// </summary>
    private static string Get(JsonElement e, string name = "id") => e.GetProperty(name).ToString();

    private static string First(JsonElement page) => Get(page.GetProperty("items")[0]);

    /// <summary>
    /// Unlike CustomerAsync, the code is fixed by the caller and the clientId is always Guid.Empty.
    /// Signing in twice with the same code is how the second test gets back to the same user.
    /// </summary>
    private Task<HttpClient> WeChatAsync(string code) =>
        factory.SignInAsync(new() { ["grant_type"] = "WeChatMiniProgramStoreGrantType", ["code"] = code, ["clientId"] = $"{Guid.Empty}" });

    [Fact]
    public async Task Admin_makes_a_top_hot_shop_that_public_lists_first_and_counts_views()
    {
        var admin = await factory.AdminAsync();
        var name = "adm" + Guid.NewGuid().ToString("N")[..8];
        // Admins can create a store for any owner id. Here it is a random id.
        var id = Get(await admin.SendAsync("POST", Admin + "stores", new { name, ownerId = Guid.NewGuid() }));
        await admin.SendAsync("PUT", Admin + $"stores/{id}", new { name, address = "Main St" });
        await admin.SendAsync("PUT", Admin + $"stores/is-hot/{id}", new { isHot = true });
        await admin.SendAsync("PUT", Admin + $"stores/is-top/{id}", new { isTop = true });
        Assert.Equal("Main St", Get(await admin.SendAsync("GET", Admin + $"stores/{id}"), "address"));
        Assert.Equal(id, First(await admin.SendAsync("GET", Admin + $"stores/page?name={name}")));

        var anonymous = factory.CreateClient();
        // Being top and hot is expected to put this shop first in the public list and in the
        // special column.
        Assert.Equal(id, First(await anonymous.SendAsync("GET", "api/store/public/stores/page")));
        Assert.Equal("1", Get(await anonymous.SendAsync("GET", $"api/store/public/stores/page?name={name}"), "totalCount"));
        Assert.Equal(id, First(await anonymous.SendAsync("GET", "api/store/public/stores/special-column-page")));
        // The test expects the second of these two fetches to report viewCount 1.
        await anonymous.SendAsync("GET", $"api/store/public/stores/{id}");
        Assert.Equal("1", Get(await anonymous.SendAsync("GET", $"api/store/public/stores/{id}"), "viewCount"));
    }

    [Fact]
    public async Task Customer_joins_by_code_and_review_opens_the_staffs_shop()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        var admin = await factory.AdminAsync();
        var code = Get(await staff.SendAsync("GET", Staff + "store-users/invite"), "code");
        var wx = Guid.NewGuid().ToString("N");
        var customer = await WeChatAsync(wx);
        // The staff invite code resolves to the staff member's own shop.
        Assert.Equal(storeId.ToString(), Get(await customer.SendAsync("GET", Info + code), "storeId"));
        // An apply returns the new membership row. A second apply with the same code is refused.
        var id = Get(await customer.SendAsync("POST", App + "store-users/apply", new { code }));
        await customer.SendAsync("POST", App + "store-users/apply", new { code }, 403);

        Assert.Equal(id, First(await staff.SendAsync("GET", Staff + "store-users/page?status=0")));
        // The new row is pending at status 0. Staff reject it with status 2 and a remark, and the
        // admin then overrides it to status 1.
        await staff.SendAsync("PUT", Staff + $"store-users/{id}", new { status = 2, remark = "no" });
        Assert.Equal("no", Get(await staff.SendAsync("GET", Staff + $"store-users/{id}"), "remark"));
        Assert.Equal(id, First(await admin.SendAsync("GET", Admin + $"store-users/page?storeId={storeId}&status=2")));
        await admin.SendAsync("PUT", Admin + $"store-users/{id}", new { status = 1 });
        Assert.Equal("1", Get(await admin.SendAsync("GET", Admin + $"store-users/{id}"), "status"));

        await staff.SendAsync("PUT", Staff + "stores", new { name = "Renamed" });
        // A fresh sign-in with the same WeChat code is used for the staff routes after approval.
        // It sees the shop under its new name.
        var member = await WeChatAsync(wx);
        Assert.Equal("Renamed", Get(await member.SendAsync("GET", Staff + "stores"), "name"));
        var channelId = Guid.NewGuid().ToString();
        // current-user returns the membership row with the channelId passed in the query.
        var current = await member.SendAsync("GET", Staff + $"store-users/current-user?channelId={channelId}");
        Assert.Equal($"{id} {channelId}", $"{Get(current)} {Get(current, "channelId")}");

        // An admin can fetch an invite for any shop. After applying with it, the admin's
        // current-user reports that shop.
        code = Get(await admin.SendAsync("GET", Admin + $"store-users/invite?storeId={storeId}"), "code");
        await admin.SendAsync("POST", App + "store-users/apply", new { code });
        Assert.Equal(storeId.ToString(), Get(await admin.SendAsync("GET", Admin + "store-users/current-user"), "storeId"));
    }

    [Fact]
    public async Task Staff_manages_the_customers_of_their_shop()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        // Signing in with a storeId makes the customer a customer of that shop. The update route
        // is keyed by the userId, while the detail route uses the page row's id.
        var userId = Get(await (await factory.CustomerAsync(storeId)).SendAsync("GET", App + "customer/current"), "userId");
        var id = First(await staff.SendAsync("GET", Staff + "store-customers/page"));
        await staff.SendAsync("PUT", Staff + $"store-customers/{userId}", new { name = "Bo", remark = "vip" });
        Assert.Equal("vip", Get(await staff.SendAsync("GET", Staff + $"store-customers/{id}"), "remark"));
        var channelId = Guid.NewGuid().ToString();
        // A customer invite carries the channelId it was issued for; Info returns it.
        var code = Get(await staff.SendAsync("GET", Staff + $"store-customers/invite?channelId={channelId}"), "code");
        Assert.Equal(channelId, Get(await staff.SendAsync("GET", Info + code), "channelId"));
    }

    [Fact]
    public async Task Other_shops_rows_second_shops_customers_on_staff_routes_and_bad_codes_are_refused()
    {
        var (staff, _) = await factory.NewShopAsync();
        var (other, _) = await factory.NewShopAsync();
        var member = First(await other.SendAsync("GET", Staff + "store-users/page"));
        // The first shop's staff get 404 for a member row of another shop. The other shop's
        // manager may not set that row to status 0.
        await staff.SendAsync("GET", Staff + $"store-users/{member}", status: 404);
        await other.SendAsync("PUT", Staff + $"store-users/{member}", new { status = 0 }, 403);
        // A manager who already has a shop cannot create a second one.
        await other.SendAsync("POST", Staff + "stores", new { name = "Second" }, 403);

        var customer = await factory.CustomerAsync();
        await customer.SendAsync("GET", Staff + "store-customers/page", status: 403);
        // A two-character code gets 400, while an unknown but longer code gets 403, both when
        // resolving and when applying.
        await customer.SendAsync("GET", Info + "AB", status: 400);
        await customer.SendAsync("GET", Info + "NOSUCHCODE", status: 403);
        await customer.SendAsync("POST", App + "store-users/apply", new { code = "NOSUCHCODE" }, 403);
    }
}
