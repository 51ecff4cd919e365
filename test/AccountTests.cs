/*
 * Drives the store API's sign-in and registration over HTTP: the password grant, the WeChat
 * mini-program grant, and the customer and manager registration routes. Each test checks which
 * status anonymous, admin and customer clients get. Tokens and clients come from the shared
 * StoreApiFactory.
 */
using Xunit;

namespace QuaviNia.XTime.Store.Tests;

/// <summary>
/// Every test class in this document is in the "api" collection, so xUnit runs them one after
/// another rather than in parallel.
/// </summary>
[Collection("api")]
public class AccountTests(StoreApiFactory factory)
{
    /// <summary>
    /// Builds the token form for the WeChatMiniProgramStoreGrantType grant. The clientId is a new
    /// Guid on every call, so two sign-ins with the same code differ in clientId, and the same-user
    /// check below holds across that difference.
    /// </summary>
    private static Dictionary<string, string> WeChat(string code) => new()
    {
        ["grant_type"] = "WeChatMiniProgramStoreGrantType", ["code"] = code, ["clientId"] = Guid.NewGuid().ToString()
    };

    [Fact]
    public async Task Password_grant_needs_the_right_password_and_policies_need_a_token()
    {
        // An admin token must reach the admin stores page with the default expected status before
        // the refused cases are tried.
        var admin = await factory.AdminAsync();
        await admin.SendAsync("GET", "api/store/admin/stores/page");

        // A wrong password makes the token endpoint answer 400, the status OAuth uses for an
        // invalid grant, not 401.
        var refused = await factory.RequestTokenAsync(new() { ["grant_type"] = "password", ["username"] = "admin", ["password"] = "wrong" });
        Assert.Equal(400, (int)refused.StatusCode);
        // With no token at all, the same admin route answers 401.
        await factory.CreateClient().SendAsync("GET", "api/store/admin/stores/page", status: 401);
    }

    [Fact]
    public async Task WeChat_code_signs_in_the_same_customer_and_an_empty_code_is_refused()
    {
        // The "N" format gives 32 hex digits with no hyphens. That matches the stub's
        // ^[A-Za-z0-9_-]{1,128}$ pattern, so the code yields an openid.
        var code = Guid.NewGuid().ToString("N");
        // The stub derives the openid from a SHA-256 hash of the code. The same code twice must
        // therefore land on one customer, and code + "x" on another.
        var first = await (await factory.SignInAsync(WeChat(code))).SendAsync("GET", "api/store/app/customer/current");
        var again = await (await factory.SignInAsync(WeChat(code))).SendAsync("GET", "api/store/app/customer/current");
        var other = await (await factory.SignInAsync(WeChat(code + "x"))).SendAsync("GET", "api/store/app/customer/current");

        Assert.Equal(first.GetProperty("userId").GetGuid(), again.GetProperty("userId").GetGuid());
        Assert.NotEqual(first.GetProperty("userId").GetGuid(), other.GetProperty("userId").GetGuid());
        Assert.False(string.IsNullOrEmpty(first.GetProperty("openId").GetString()));
        // The stub gives no openid for an empty code, and the token request must fail; the exact
        // status is not checked.
        Assert.False((await factory.RequestTokenAsync(WeChat(""))).IsSuccessStatusCode);
    }

    [Fact]
    public async Task Registered_customer_and_manager_sign_in_and_a_taken_name_is_refused()
    {
        // "c" plus 8 hex digits gives a fresh user name, so the first registration is not a
        // duplicate.
        var name = "c" + Guid.NewGuid().ToString("N")[..8];
        var anonymous = factory.CreateClient();
        await anonymous.SendAsync("POST", "api/store/app/account/register-store-customer",
            new { userName = name, password = "1q2w3E*", name = "Ann", phoneNumber = "13800000000" });
        // Signing in with the new password and reading the current customer gives back "Ann". This
        // shows registration stored the name field.
        var customer = await factory.PasswordSignInAsync(name, "1q2w3E*");
        Assert.Equal("Ann", (await customer.SendAsync("GET", "api/store/app/customer/current")).GetProperty("name").GetString());
        // Registering the same userName again answers 403, not 400.
        await anonymous.SendAsync("POST", "api/store/app/account/register-store-customer",
            new { userName = name, password = "1q2w3E*" }, 403);

        // Appending "m" keeps the manager name apart from the customer just registered.
        await anonymous.SendAsync("POST", "api/store/store/account/register-store-manager",
            new { userName = name + "m", password = "1q2w3E*" });
        await factory.PasswordSignInAsync(name + "m", "1q2w3E*");
        await anonymous.SendAsync("POST", "api/store/store/account/register-store-manager",
            new { userName = name + "m", password = "1q2w3E*" }, 403);
        // An empty userName with no password fails validation with 400.
        await anonymous.SendAsync("POST", "api/store/store/account/register-store-manager", new { userName = "" }, 400);
        // A signed-in customer on a staff route gets 403, unlike the 401 for a missing token.
        await customer.SendAsync("GET", "api/store/store/stores", status: 403);
    }
}
