/*
 * Drives the store-goods routes. Staff create, edit, shelve and recommend goods with SKUs.
 * Anonymous clients read on-shelf goods, their SKUs and reviews. Duplicate SKU codes, empty SKU
 * lists and cross-shop access are refused. Goods builds a body with one SKU per code, each priced
 * 12.5 with stock 3. CreateAsync uses a fresh code for SKU codes code+"a" and code+"b" and returns
 * the id and the code.
 */
using Microsoft.Extensions.DependencyInjection;
using QuaviNia.XTime.Store.Store;
using Xunit;

namespace QuaviNia.XTime.Store.Tests;

[Collection("api")]
public class GoodsTests(StoreApiFactory factory)
{
    private const string Url = "api/store/store/store-goods", Pub = "api/store/public/store-goods";

    private static object Goods(params string[] codes) =>
        new { name = "Green tea", introduce = "<p>hi</p>", skus = codes.Select(c => new { skuCode = c, name = "100g", price = 12.5m, stock = 3 }) };

    private static async Task<(Guid Id, string Code)> CreateAsync(HttpClient staff)
    {
        // Ten hex digits from a new Guid keep SKU codes unique, which matters because another shop
        // reusing a code is refused below.
        var code = Guid.NewGuid().ToString("N")[..10];
        return ((await staff.SendAsync("POST", Url, Goods(code + "a", code + "b"))).GetProperty("id").GetGuid(), code);
    }

    [Fact]
    public async Task Staff_manage_goods_with_skus()
    {
        var (staff, _) = await factory.NewShopAsync();
        var (id, code) = await CreateAsync(staff);
        // The introduce route's body equals the bare HTML string, so it is read as text rather
        // than JSON.
        Assert.Equal("<p>hi</p>", await staff.GetStringAsync($"{Url}/introduce/{id}"));
        // The update sends codes b and c. Code a is dropped, b is kept and c is added, which the
        // sorted check below confirms.
        await staff.SendAsync("PUT", $"{Url}/{id}", Goods(code + "b", code + "c"));
        // Status 1 is set here. The page filter and the public reads that follow depend on it.
        await staff.SendAsync("PUT", $"{Url}/status/{id}", new { status = 1 });
        await staff.SendAsync("PUT", $"{Url}/isrecommend/{id}", new { isRecommend = true });
        var item = (await staff.SendAsync("GET", $"{Url}/page?name=tea&status=1")).GetProperty("items")[0];
        Assert.True(item.GetProperty("isRecommend").GetBoolean());
        var skus = (await staff.SendAsync("GET", $"{Url}/{id}")).GetProperty("skus").EnumerateArray();
        Assert.Equal([code + "b", code + "c"], skus.Select(s => s.GetProperty("skuCode").GetString()).Order());
        await staff.SendAsync("DELETE", $"{Url}/{id}");
        await staff.SendAsync("GET", $"{Url}/{id}", status: 404);
    }

    [Fact]
    public async Task Public_reads_on_shelf_goods_and_reviews_and_off_shelf_goods_are_hidden()
    {
        var (staff, storeId) = await factory.NewShopAsync();
        var (id, code) = await CreateAsync(staff);
        await staff.SendAsync("PUT", $"{Url}/status/{id}", new { status = 1 });
        var guest = factory.CreateClient();
        // The public page lists SKUs rather than goods, so one goods item with two SKUs gives a
        // totalCount of 2.
        var page = await guest.SendAsync("GET", $"{Pub}/sku/page?storeId={storeId}&keyword=tea");
        Assert.Equal(2, page.GetProperty("totalCount").GetInt32());
        var skuId = page.GetProperty("items")[0].GetProperty("id").GetGuid();
        Assert.Equal(id, (await guest.SendAsync("GET", $"{Pub}/{id}?storeId={storeId}")).GetProperty("id").GetGuid());
        // Looking up SKU code code+"a" returns the goods that holds it.
        Assert.Equal(id, (await guest.SendAsync("GET", $"{Pub}/sku?skuCode={code}a")).GetProperty("id").GetGuid());
        var bySku = await guest.SendAsync("POST", $"{Pub}/goods-sku", new { skuIds = new[] { skuId } });
        // Asking for one SKU id returns its goods with only that SKU in skus.
        Assert.Equal(skuId, bySku.GetProperty("goods")[0].GetProperty("skus").EnumerateArray().Single().GetProperty("id").GetGuid());

        using (var scope = factory.Services.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<StoreDbContext>();
            // The reviews are seeded directly with ratings 5 and 2.
            db.StoreGoodsSkuReviews.AddRange(new StoreGoodsSkuReviews { SkuId = skuId, Rating = 5 }, new StoreGoodsSkuReviews { SkuId = skuId, Rating = 2 });
            await db.SaveChangesAsync();
        }
        var reviews = await guest.SendAsync("GET", $"{Pub}/sku/reviews/page?skuId={skuId}&maxResultCount=1");
        // With maxResultCount 1 the page holds one review, but totalCount stays 2. The average, (5
        // + 2) / 2 = 3.5, covers every review, not just the page.
        Assert.Equal((2, 1, 3.5), (reviews.GetProperty("totalCount").GetInt32(), reviews.GetProperty("items").GetArrayLength(), reviews.GetProperty("averageRating").GetDouble()));

        // Status 0 hides the goods: the public page counts 0 and reading by id answers 404.
        await staff.SendAsync("PUT", $"{Url}/status/{id}", new { status = 0 });
        Assert.Equal(0, (await guest.SendAsync("GET", $"{Pub}/sku/page?storeId={storeId}")).GetProperty("totalCount").GetInt32());
        await guest.SendAsync("GET", $"{Pub}/{id}", status: 404);
    }

    [Fact]
    public async Task Duplicate_sku_codes_are_refused_and_another_shops_goods_are_not_found()
    {
        var (staff, _) = await factory.NewShopAsync();
        var (other, _) = await factory.NewShopAsync();
        var (id, code) = await CreateAsync(staff);
        // Another shop reusing code+"a" is refused with 403. A code repeated within one request is
        // refused too, and a body with no SKUs fails with 400.
        await other.SendAsync("POST", Url, Goods(code + "a"), 403);
        await staff.SendAsync("POST", Url, Goods(code + "x", code + "x"), 403);
        await staff.SendAsync("POST", Url, Goods(), 400);
        // Another shop's staff get 404 both reading and changing status.
        await other.SendAsync("GET", $"{Url}/{id}", status: 404);
        await other.SendAsync("PUT", $"{Url}/status/{id}", new { status = 1 }, 404);
        await (await factory.CustomerAsync()).SendAsync("GET", $"{Url}/page", status: 403);
    }
}
