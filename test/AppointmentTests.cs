/*
 * Drives the appointment routes over HTTP. Shop staff create and edit appointment items, and
 * admins flag and order them. Customers and anonymous clients see only enabled items. Customers
 * book and cancel orders, and staff update them. ShopAsync gives most tests a new shop with one
 * enabled item priced 30 and one disabled item. BookAsync posts a booking a number of days from
 * now and returns its id only when the expected status is 200.
 */
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace QuaviNia.XTime.Store.Tests;

[Collection("api")]
public class AppointmentTests(StoreApiFactory factory)
{
    /// <summary>
    /// Skus is the staff route for items; Orders is the customer route for bookings.
    /// </summary>
    private const string Skus = "api/store/store/appointment-skus", Orders = "api/store/app/appointment-orders";

    private static Guid Id(JsonElement e) => e.GetProperty("id").GetGuid();

    /// <summary>
    /// Takes the id of the first entry in a paged answer's "items" array.
    /// </summary>
    private static Guid FirstId(JsonElement page) => Id(page.GetProperty("items")[0]);

    private async Task<(HttpClient Staff, Guid StoreId, Guid On, Guid Off)> ShopAsync()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        // Both items are created in one POST of an array. Cut has sort 1 and is enabled; Dye has
        // sort 2 and is disabled.
        await staff.SendAsync("POST", Skus, new[]
        {
            new { name = "Cut", price = 30m, isEnabled = true, sort = 1 }, new { name = "Dye", price = 90m, isEnabled = false, sort = 2 }
        });
        var list = await staff.SendAsync("GET", Skus + "/list");
        // On and Off are taken by list position, which relies on the list following sort. If the
        // order changed, the two ids would swap.
        return (staff, storeId, Id(list[0]), Id(list[1]));
    }

    private static async Task<Guid> BookAsync(HttpClient customer, Guid skuId, int days = 1, int status = 200)
    {
        // The time is DateTime.Now plus days. Days = -1 gives a time in the past; the default
        // gives tomorrow.
        var answer = await customer.SendAsync("POST", Orders, new { appointmentSKUId = skuId, appointmentTime = DateTime.Now.AddDays(days) }, status);
        // For any expected status other than 200 the answer is not read for an id, and Guid.Empty
        // is returned.
        return status == 200 ? Id(answer) : default;
    }

    [Fact]
    public async Task Attribute_config_is_listed_by_shop_publicly_and_to_staff()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        // The attribute rows are written straight to the database in their own scope, which is
        // disposed after saving and before the requests.
        using (var scope = factory.Services.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<StoreDbContext>();
            db.AppointmentAttributes.AddRange(new AppointmentAttributes { StoreId = storeId, Name = "Phone", Sort = 2 },
                new AppointmentAttributes { StoreId = storeId, Name = "Seat", Options = "A,B", Sort = 1 });
            await db.SaveChangesAsync();
        }
        var open = await factory.CreateClient().SendAsync("GET", $"api/store/public/appointment-attributes/list?storeId={storeId}");
        // Phone has Sort 2 and Seat has Sort 1. The anonymous list, chosen by storeId, must come
        // back as Seat then Phone, which is by Sort and not by insert order.
        Assert.Equal(["Seat", "Phone"], open.EnumerateArray().Select(a => a.GetProperty("name").GetString()));
        // The staff list takes no storeId and returns the staff's own shop; its first entry, Seat,
        // keeps Options "A,B".
        Assert.Equal("A,B", (await staff.SendAsync("GET", "api/store/store/appointment-attributes/list"))[0].GetProperty("options").GetString());
    }

    [Fact]
    public async Task Staff_manage_their_items_only()
    {
        var (staff, _, on, off) = await ShopAsync();
        // Posting an empty array must still succeed.
        await staff.SendAsync("POST", Skus, Array.Empty<object>());
        await staff.SendAsync("PUT", $"{Skus}/{on}", new { name = "Trim", price = 35m });
        Assert.Equal(35m, (await staff.SendAsync("GET", $"{Skus}/{on}")).GetProperty("price").GetDecimal());
        await staff.SendAsync("DELETE", $"{Skus}/{off}");
        Assert.Single((await staff.SendAsync("GET", Skus + "/list")).EnumerateArray());

        // Staff of another shop get 404 for this item, not 403, so other shops' ids look like they
        // do not exist.
        await (await factory.NewShopAsync()).Client.SendAsync("GET", $"{Skus}/{on}", status: 404);
        // A customer token on the staff route gets 403.
        await (await factory.CustomerAsync()).SendAsync("GET", Skus + "/list", status: 403);
    }

    [Fact]
    public async Task Admin_pages_items_and_sets_hot_top_and_sort()
    {
        var (staff, storeId, on, off) = await ShopAsync();
        var admin = await factory.AdminAsync();
        const string url = "api/store/admin/appointment-skus";
        // Both items become hot, only Off becomes top, and On gets sort 7.
        await admin.SendAsync("PUT", url + "/is-hot", new { ids = new[] { on, off }, isHot = true });
        await admin.SendAsync("PUT", url + "/is-top", new { ids = new[] { off }, isTop = true });
        await admin.SendAsync("PUT", url + "/sort", new { id = on, sort = 7 });
        // Off, the only top item, must head the admin page for this store.
        Assert.Equal(off, FirstId(await admin.SendAsync("GET", $"{url}/page?storeId={storeId}")));
        // A later staff edit of name and price must leave the admin-set isHot flag in place.
        await staff.SendAsync("PUT", $"{Skus}/{on}", new { name = "Cut", price = 40m });
        Assert.True((await admin.SendAsync("GET", $"{url}/{on}")).GetProperty("isHot").GetBoolean());
    }

    [Theory]
    [InlineData("app")]
    [InlineData("public")]
    public async Task Customers_and_the_public_read_enabled_items(string role)
    {
        var (_, storeId, on, off) = await ShopAsync();
        // "app" runs with a customer token and "public" with no token, over the same route shape
        // with the role as a segment.
        var client = role == "app" ? await factory.CustomerAsync() : factory.CreateClient();
        var url = $"api/store/{role}/appointment-skus";
        // The list for the store holds exactly one item, the enabled one.
        Assert.Equal(on, Id(Assert.Single((await client.SendAsync("GET", $"{url}/list/{storeId}")).GetProperty("items").EnumerateArray())));
        Assert.Equal(on, FirstId(await client.SendAsync("GET", $"{url}/page?storeId={storeId}")));
        await client.SendAsync("GET", $"{url}/{on}");
        // The disabled item answers 404 to readers.
        await client.SendAsync("GET", $"{url}/{off}", status: 404);
    }

    [Fact]
    public async Task Customer_books_an_enabled_item_in_the_future_and_cancels()
    {
        var (_, _, on, off) = await ShopAsync();
        var customer = await factory.CustomerAsync();
        var id = await BookAsync(customer, on);
        // The booking's amount, 30, matches the price of the enabled item.
        Assert.Equal(30m, (await customer.SendAsync("GET", $"{Orders}/{id}")).GetProperty("amount").GetDecimal());
        Assert.Equal(id, FirstId(await customer.SendAsync("GET", Orders + "/page")));

        // A different customer cancelling this booking gets 404.
        await (await factory.CustomerAsync()).SendAsync("PUT", $"{Orders}/cancel/{id}", status: 404);
        await customer.SendAsync("PUT", $"{Orders}/cancel/{id}");
        // Booking the disabled item is refused with 403, and so is a booking one day in the past.
        await BookAsync(customer, off, status: 403);
        await BookAsync(customer, on, -1, 403);
    }

    [Fact]
    public async Task Staff_complete_a_booking_which_then_cannot_be_cancelled()
    {
        var (staff, _, on, _) = await ShopAsync();
        var customer = await factory.CustomerAsync();
        var id = await BookAsync(customer, on);
        const string url = "api/store/store/appointment-orders";
        Assert.Equal(id, FirstId(await staff.SendAsync("GET", url + "/page")));
        // Staff send status 2 together with a new time and the remark "done", which the next read
        // must return.
        await staff.SendAsync("PUT", $"{url}/{id}", new { status = 2, appointmentTime = DateTime.Today.AddDays(3), remark = "done" });
        Assert.Equal("done", (await staff.SendAsync("GET", $"{url}/{id}")).GetProperty("remark").GetString());

        // After the staff update, the customer's cancel is refused with 403.
        await customer.SendAsync("PUT", $"{Orders}/cancel/{id}", status: 403);
        // Staff of another shop get 404 for this booking.
        await (await factory.NewShopAsync()).Client.SendAsync("GET", $"{url}/{id}", status: 404);
    }
}
