/*
 * Drives the shop content routes. Staff write categories, navigations, staff info, adverts and
 * articles under "api/store/store/", and anonymous clients read them under "api/store/public/" by
 * storeId. Personages, channel tags, advert spaces and application clients are only read, so the
 * tests seed them with InsertAsync. Read turns a bare list or a paged answer into one string per
 * item, so order and content are compared in one assertion. Two final tests check that another
 * shop's ids answer 404 and that customers get 403.
 */
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace QuaviNia.XTime.Store.Tests;

[Collection("api")]
public class ContentTests(StoreApiFactory factory)
{
    private const string S = "api/store/store/", P = "api/store/public/";

    /// <summary>
    /// Rows only other modules write.
    /// </summary>
    private async Task InsertAsync(params object[] rows)
    {
        // The scope, and the context with it, is disposed when the method returns, after the save.
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<StoreDbContext>();
        // AddRange over plain objects lets EF Core pick each row's entity set from its runtime
        // type, so rows of several types go in one call.
        db.AddRange(rows);
        await db.SaveChangesAsync();
    }

    private static Guid Id(JsonElement e) => e.GetProperty("id").GetGuid();

    private static async Task<string[]> Read(HttpClient client, string url, string field = "name")
    {
        var json = await client.SendAsync("GET", url);
        // JsonElement.ToString gives the text of a string, "True" or "False" for booleans, and ""
        // for null. The assertions below rely on this.
        return (json.ValueKind == JsonValueKind.Array ? json : json.GetProperty("items")).EnumerateArray()
            .Select(i => i.GetProperty(field).ToString()).ToArray();
    }

    [Fact]
    public async Task Categories()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        // Cakes has sort 2 and Tea sort 1. Renaming Cakes to Pies keeps sort 2, so the page reads
        // Tea, Pies.
        var id = Id(await staff.SendAsync("POST", S + "categories", new { name = "Cakes", sort = 2 }));
        await staff.SendAsync("POST", S + "categories", new { name = "Tea", sort = 1 });
        // Categories are updated with the id in the query string, not the path.
        await staff.SendAsync("PUT", S + $"categories?id={id}", new { name = "Pies", sort = 2 });
        Assert.Equal(["Tea", "Pies"], await Read(staff, S + "categories/page"));
        await staff.SendAsync("DELETE", S + $"categories/{id}");
        await staff.SendAsync("GET", S + $"categories/{id}", status: 404);
        // After the delete, the public page for the store lists only Tea.
        Assert.Equal(["Tea"], await Read(factory.CreateClient(), P + $"categories/page?storeId={storeId}"));
        // A category with no name fails validation with 400.
        await staff.SendAsync("POST", S + "categories", new { sort = 1 }, 400);
    }

    [Fact]
    public async Task Navigations()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        var home = Id(await staff.SendAsync("POST", S + "navigations", new { name = "Home" }));
        // Sub is created as a child of Home.
        var sub = Id(await staff.SendAsync("POST", S + "navigations", new { name = "Sub", parentId = home, sort = 1 }));
        await staff.SendAsync("PUT", S + $"navigations/{home}", new { name = "Start", url = "/start" });
        Assert.Equal("/start", (await staff.SendAsync("GET", S + $"navigations/{home}")).GetProperty("url").GetString());
        // Skipping the first row leaves Sub, whose parentId is Home's id.
        Assert.Equal([home.ToString()], await Read(staff, S + "navigations/page?skipCount=1", "parentId"));
        // Making Home its own parent is refused with 403.
        await staff.SendAsync("PUT", S + $"navigations/parent/{home}", new { parentId = home }, 403);
        // Sub is moved to the top level by a null parentId.
        await staff.SendAsync("PUT", S + $"navigations/parent/{sub}", new { parentId = (Guid?)null });
        await staff.SendAsync("DELETE", S + $"navigations/{home}");
        // Once Home is deleted, the single remaining row is Sub with a null parentId, which Read
        // turns into "".
        Assert.Equal([""], await Read(factory.CreateClient(), P + $"navigations/page?storeId={storeId}", "parentId"));
    }

    [Fact]
    public async Task Staff_infos()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        var id = Id(await staff.SendAsync("POST", S + "staff-infos", new { name = "Li" }));
        // Staff info is updated and deleted with the id in the query string.
        await staff.SendAsync("PUT", S + $"staff-infos?id={id}", new { name = "Li Wei", title = "Chef" });
        Assert.Equal(["Li Wei"], await Read(staff, S + "staff-infos/page"));
        var anon = factory.CreateClient();
        Assert.Equal(["Chef"], await Read(anon, P + $"staff-infos/page?storeId={storeId}", "title"));
        await staff.SendAsync("DELETE", S + $"staff-infos?id={id}");
        // After the delete, the public read answers 404.
        await anon.SendAsync("GET", P + $"staff-infos/{id}", status: 404);
    }

    [Fact]
    public async Task Personages_channel_tags_and_client_entries()
    {
        var clientId = Guid.NewGuid();
        // Hot is the only hot personage. Two application clients share clientId with Sort 2 and
        // Sort 1, and "Other" has no ApplicationClientId set.
        await InsertAsync(new Personage { Name = "Hot", IsHot = true }, new Personage { Name = "Zhang", Sort = 1 },
            new ChannelTag { Name = "WeChat" }, new ApplicationClient { ApplicationClientId = clientId, Name = "Orders", Sort = 2 },
            new ApplicationClient { ApplicationClientId = clientId, Name = "Home", Sort = 1 }, new ApplicationClient { Name = "Other" });
        var anon = factory.CreateClient();
        Assert.Equal(["Hot", "Zhang"], await Read(anon, P + "personages/page"));
        // The special-column page holds only the hot personage.
        Assert.Equal(["Hot"], await Read(anon, P + "personages/special-column-page"));
        Assert.Equal(["WeChat"], await Read(anon, P + "channel-tags/page"));
        // Any new shop's staff can read the clients for clientId. The answer is Home then Orders
        // by Sort, and Other is left out.
        Assert.Equal(["Home", "Orders"], await Read((await factory.NewShopAsync()).Client, S + $"application-clients/application-client-id/{clientId}"));
    }

    [Fact]
    public async Task Advert_spaces_and_adverts()
    {
        var space = new AdvertSpace { Code = "banner" };
        await InsertAsync(space);
        var (staff, storeId) = await factory.NewShopAsync();
        // A new shop's staff can see the seeded advert space.
        Assert.Equal(["banner"], await Read(staff, S + "store-advert-spaces/page", "code"));
        var advert = new { advertSpaceId = space.Id, title = "Sale", image = "s.png", isEnabled = true };
        var id = Id(await staff.SendAsync("POST", S + "store-adverts", advert));
        // The with expression copies the anonymous object and changes one property, here giving a
        // disabled advert.
        var off = Id(await staff.SendAsync("POST", S + "store-adverts", advert with { isEnabled = false }));
        // An unknown advertSpaceId answers 404.
        await staff.SendAsync("POST", S + "store-adverts", advert with { advertSpaceId = Guid.NewGuid() }, 404);
        await staff.SendAsync("PUT", S + $"store-adverts/{id}", advert with { title = "Big sale" });
        // The public page for this store and space lists only the enabled advert, under its new
        // title.
        Assert.Equal(["Big sale"], await Read(factory.CreateClient(), P + $"store-adverts/page?storeId={storeId}&advertSpaceId={space.Id}", "title"));
        await staff.SendAsync("DELETE", S + $"store-adverts/{off}");
        await staff.SendAsync("GET", S + $"store-adverts/{off}", status: 404);
        // After the disabled advert is deleted, the staff page holds just the one advert.
        Assert.Equal(["Big sale"], await Read(staff, S + "store-adverts/page", "title"));
    }

    [Fact]
    public async Task Articles_and_drafts_hidden_from_the_public()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        var id = Id(await staff.SendAsync("POST", S + "store-articles", new { title = "News" }));
        await staff.SendAsync("PUT", S + $"store-articles/{id}", new { title = "Big news", content = "Hello" });
        var anon = factory.CreateClient();
        // An article created without a status is hidden from anonymous readers, both by id and in
        // the page.
        await anon.SendAsync("GET", P + $"store-articles/{id}", status: 404);
        Assert.Empty(await Read(anon, P + $"store-articles/page?storeId={storeId}"));
        // Status 1 is set here, and after it the article is readable by the public.
        await staff.SendAsync("PUT", S + $"store-articles/status/{id}?status=1");
        await staff.SendAsync("PUT", S + $"store-articles/top/{id}?isTop=true");
        await staff.SendAsync("PUT", S + $"store-articles/hot/{id}?isHot=true");
        // The title filter "news" matches "Big news", and isHot reads back "True".
        Assert.Equal(["True"], await Read(staff, S + "store-articles/page?status=1&title=news", "isHot"));
        Assert.Equal(["True"], await Read(anon, P + $"store-articles/page?storeId={storeId}", "isTop"));
        Assert.Equal("Hello", (await anon.SendAsync("GET", P + $"store-articles/{id}")).GetProperty("content").GetString());
        await staff.SendAsync("DELETE", S + $"store-articles/{id}");
        await staff.SendAsync("GET", S + $"store-articles/{id}", status: 404);
    }

    [Fact]
    public async Task Another_shops_id_is_not_found()
    {
        var (owner, _) = await factory.NewShopAsync();
        var (other, _) = await factory.NewShopAsync();
        var category = Id(await owner.SendAsync("POST", S + "categories", new { name = "Mine" }));
        var navigation = Id(await owner.SendAsync("POST", S + "navigations", new { name = "Mine" }));
        await other.SendAsync("GET", S + $"categories/{category}", status: 404);
        // Another shop can neither read the owner's category nor hang a child on the owner's
        // navigation; both answer 404.
        await other.SendAsync("POST", S + "navigations", new { name = "Child", parentId = navigation }, 404);
    }

    [Fact]
    public async Task Customer_is_refused_on_staff_routes()
    {
        var customer = await factory.CustomerAsync();
        // A customer token on a staff route gets 403.
        await customer.SendAsync("GET", S + "categories/page", status: 403);
    }
}
