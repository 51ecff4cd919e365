using Xunit;

namespace QuaviNia.XTime.Store.Tests;

[Collection("api")]
public class AccountTests(StoreApiFactory factory)
{
    [Fact]
    public async Task Admin_signs_in_with_the_password_grant_only_with_the_right_password()
    {
        var admin = await factory.AdminAsync();
        await admin.SendAsync("GET", "api/store/admin/stores/page", status: 200);

        var refused = await factory.RequestTokenAsync(new() { ["grant_type"] = "password", ["username"] = "admin", ["password"] = "wrong" });
        Assert.Equal(400, (int)refused.StatusCode);
        await factory.CreateClient().SendAsync("GET", "api/store/admin/stores/page", status: 401);
    }
}
