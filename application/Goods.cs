/*
 * Keeps each shop's goods with their SKUs and serves staff edits and anonymous reads over them.
 * Staff writes end in a private SaveAsync. It checks SKU codes across all shops, copies the goods
 * fields, then reconciles the goods' SKU rows against the codes sent, matching by code.
 * Single-field changes go through ChangeAsync. Public reads keep goods whose Status is OnShelf and
 * can find goods by SKU id or SKU code. Reviews are paged per SKU with an average rating over all
 * of that SKU's reviews.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Shop.Goods.Public.Dto;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.Public;
using QuaviNia.XTime.Store.Store.Public.Dtos;
using QuaviNia.XTime.Store.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Store.Store
{
    public class StoreGoods : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public string Name { get; set; }

        public Guid? CategoryId { get; set; }

        public GoodsStatus Status { get; set; }

        public bool IsRecommend { get; set; }

        public string Introduce { get; set; }

        public int Sort { get; set; }

        /// <summary>
        /// SaveAsync works out which SKUs to keep, change and delete from this list, so it must be
        /// loaded with Include before SaveAsync runs.
        /// </summary>
        public List<StoreGoodsSkus> Skus { get; set; } = [];
    }

    public class StoreGoodsSkus : Entity, IStoreEntity
    {
        /// <summary>
        /// Copied from the goods when SaveAsync adds a SKU.
        /// </summary>
        public Guid StoreId { get; set; }

        public Guid GoodsId { get; set; }

        public StoreGoods Goods { get; set; }

        /// <summary>
        /// The key SaveAsync matches on: a code sent again updates its row, and a code left out
        /// deletes it. The check in SaveAsync rejects a code already used by other goods of any
        /// shop.
        /// </summary>
        public string SkuCode { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// Lowered when an order is created and raised again when an unpaid order is closed.
        /// </summary>
        public int Stock { get; set; }
    }

    /// <summary>
    /// A customer's review of a SKU, written by the Shop module and only read here.
    /// </summary>
    public class StoreGoodsSkuReviews : Entity
    {
        public Guid SkuId { get; set; }

        public Guid UserId { get; set; }

        /// <summary>
        /// GetShopGoodsSkuReviewsPageAsync averages this over all reviews of the SKU.
        /// </summary>
        public int Rating { get; set; }

        public string Content { get; set; }
    }
}

namespace QuaviNia.XTime.Store
{
    public partial class StoreDbContext
    {
        public DbSet<StoreGoods> StoreGoods { get; set; }

        public DbSet<StoreGoodsSkus> StoreGoodsSkus { get; set; }

        public DbSet<StoreGoodsSkuReviews> StoreGoodsSkuReviews { get; set; }
    }

    public static partial class StoreMapper
    {
        public static partial StoreGoodsDetailDto ToDetailDto(this StoreGoods goods);

        /// <summary>
        /// Used by GetShopGoodsBySKUAsync, whose goods carry only the SKUs asked for.
        /// </summary>
        public static partial ShopGoodsDto ToShopDto(this StoreGoods goods);

        public static partial GoodsPageResponseDto ToPageDto(this StoreGoods goods);

        public static partial ShopGoodsSkuDto ToDto(this StoreGoodsSkus sku);

        public static partial GoodSkuPageResponseDto ToPageDto(this StoreGoodsSkus sku);

        public static partial ShopGoodsSkuReviewDto ToDto(this StoreGoodsSkuReviews review);

        /// <summary>
        /// Leaves Skus out of the generated mapping, so Apply copies only the goods' own fields and
        /// SaveAsync handles the SKU rows itself.
        /// </summary>
        [MapperIgnoreTarget(nameof(StoreGoods.Skus))]
        public static partial void Apply(this StoreGoodsUpdateRequestDto input, StoreGoods goods);

        public static partial void Apply(this StoreGoodsSkuRequestDto input, StoreGoodsSkus sku);
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public class StoreGoodsStoreAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), IStoreGoodsStoreAppService, ITransientDependency
    {
        public async Task<PagedResultDto<GoodsPageResponseDto>> GetGoodsPageAsync(GoodsPageRequestDto input)
        {
            // Each filter applies only when its input is set. Name is a substring match (e.g.
            // "tea" finds "green tea"); CategoryId and Status must match exactly. The order is the
            // same as Sorted: Sort ascending, newest first on ties.
            var query = (await InStoreAsync<StoreGoods>())
                .WhereIf(!string.IsNullOrEmpty(input.Name), g => g.Name.Contains(input.Name))
                .WhereIf(input.CategoryId.HasValue, g => g.CategoryId == input.CategoryId)
                .WhereIf(input.Status.HasValue, g => g.Status == input.Status)
                .OrderBy(g => g.Sort).ThenByDescending(g => g.CreationTime);
            return await PageAsync(query, input, StoreMapper.ToPageDto);
        }

        public async Task<GoodsCreateUpdateResponseDto> CreateGoodsAsync(StoreGoodsCreateRequestDto input)
        {
            // The new goods starts with an empty Skus list, so SaveAsync adds every SKU sent as a
            // new row.
            var goods = new StoreGoods { StoreId = await GetCurrentStoreIdAsync() };
            // Tracked before SaveAsync, so the goods and its SKUs are inserted by the one
            // SaveChangesAsync there; a failing SKU-code check throws before that save.
            Db.StoreGoods.Add(goods);
            return await SaveAsync(goods, input);
        }

        /// <summary>
        /// GetWithSkusAsync includes the SKUs, which SaveAsync needs to find the rows to keep,
        /// change and delete.
        /// </summary>
        public async Task<GoodsCreateUpdateResponseDto> UpdateGoodsAsync(Guid id, StoreGoodsUpdateRequestDto input)
            => await SaveAsync(await GetWithSkusAsync(id), input);

        /// <summary>
        /// Removes the goods through ChangeAsync, which saves and answers with the id passed in.
        /// </summary>
        public async Task<GoodsCreateUpdateResponseDto> DeleteGoodsAsync(Guid id)
            => await ChangeAsync(id, g => Db.StoreGoods.Remove(g));

        public async Task<StoreGoodsDetailDto> GetGoodsAsync(Guid id)
            => (await GetWithSkusAsync(id)).ToDetailDto();

        /// <summary>
        /// Returns only the Introduce text of the goods.
        /// </summary>
        public async Task<string> GetGoodsIntroduceAsync(Guid id)
            => (await GetInStoreAsync<StoreGoods>(id)).Introduce;

        /// <summary>
        /// Changes one field and saves at once through ChangeAsync.
        /// </summary>
        public async Task<GoodsCreateUpdateResponseDto> UpdateGoodsStatusAsync(Guid id, GoodsStatusRequestDto input)
            => await ChangeAsync(id, g => g.Status = input.Status);

        public async Task<GoodsCreateUpdateResponseDto> UpdateIsRecommendGoodsAsync(Guid id, GoodsIsRecommendRequestDto input)
            => await ChangeAsync(id, g => g.IsRecommend = input.IsRecommend);

        private async Task<StoreGoods> GetWithSkusAsync(Guid id)
        {
            var storeId = await GetCurrentStoreIdAsync();
            // Filters on the current store id and includes Skus in the same query; goods of
            // another shop are outside it.
            return await GetOrNotFoundAsync(Db.StoreGoods.Include(g => g.Skus).Where(g => g.StoreId == storeId), id);
        }

        private async Task<GoodsCreateUpdateResponseDto> ChangeAsync(Guid id, Action<StoreGoods> change)
        {
            // The change runs on the tracked row, so SaveChangesAsync writes just what the
            // delegate altered, or the removal.
            change(await GetInStoreAsync<StoreGoods>(id));
            await Db.SaveChangesAsync();
            // Answers with the id passed in, also after a delete.
            return new GoodsCreateUpdateResponseDto { Id = id };
        }

        /// <summary>
        /// SKU codes are unique over all shops; the SKUs become those sent, a code sent again keeping its row.
        /// </summary>
        private async Task<GoodsCreateUpdateResponseDto> SaveAsync(StoreGoods goods, StoreGoodsUpdateRequestDto input)
        {
            // Codes in request order; duplicates stay in so the next check can spot them.
            var codes = input.Skus.Select(s => s.SkuCode).ToList();
            // Two tests, both before anything changes: a code sent twice (e.g. [A, A] has 1
            // distinct code, fewer than 2), or a code already held by a SKU of other goods in any
            // shop. Either one throws, and nothing is saved.
            if (codes.Distinct().Count() < codes.Count
                || await Db.StoreGoodsSkus.AnyAsync(s => codes.Contains(s.SkuCode) && s.GoodsId != goods.Id))
            {
                throw new UserFriendlyException("SKU编码已存在");
            }
            input.Apply(goods);
            // Deletes the current SKUs whose codes were not sent. Example: with rows A and B and
            // input B and C, A is deleted here, B is updated below and C is added.
            Db.StoreGoodsSkus.RemoveRange(goods.Skus.Where(s => !codes.Contains(s.SkuCode)));
            foreach (var item in input.Skus)
            {
                // Matches by code, so a code sent again keeps its row and Id.
                var sku = goods.Skus.FirstOrDefault(s => s.SkuCode == item.SkuCode);
                if (sku == null)
                {
                    // New SKUs are added to the set with StoreId and GoodsId taken from the goods,
                    // not to goods.Skus.
                    Db.StoreGoodsSkus.Add(sku = new StoreGoodsSkus { StoreId = goods.StoreId, GoodsId = goods.Id });
                }
                item.Apply(sku);
            }
            // One save covers the goods fields and the SKU deletions, updates and inserts.
            await Db.SaveChangesAsync();
            return new GoodsCreateUpdateResponseDto { Id = goods.Id };
        }
    }
}

namespace QuaviNia.XTime.Store.Store.Public
{
    /// <summary>
    /// Anonymous reads; only goods on shelf are shown.
    /// </summary>
    public class StoreGoodsPublicAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), IStoreGoodsPublicAppService, ITransientDependency
    {
        /// <summary>
        /// Builds a new query each time it is read, with Skus loaded and only OnShelf goods kept.
        /// </summary>
        private IQueryable<StoreGoods> OnShelf => Db.StoreGoods.Include(g => g.Skus).Where(g => g.Status == GoodsStatus.OnShelf);

        public async Task<PagedResultDto<GoodSkuPageResponseDto>> GetGoodSkuPageAsync(StoreGoodSkuPageRequestDto input)
        {
            // Pages SKU rows, not goods: each SKU of an on-shelf goods is one item. StoreId and
            // CategoryId filters apply only when given, and Keyword matches either the goods name
            // or the SKU name. Items are ordered by the goods' Sort, then newest goods first.
            var query = Db.StoreGoodsSkus.Include(s => s.Goods).Where(s => s.Goods.Status == GoodsStatus.OnShelf)
                .WhereIf(input.StoreId.HasValue, s => s.StoreId == input.StoreId)
                .WhereIf(input.CategoryId.HasValue, s => s.Goods.CategoryId == input.CategoryId)
                .WhereIf(!string.IsNullOrEmpty(input.Keyword), s => s.Goods.Name.Contains(input.Keyword) || s.Name.Contains(input.Keyword))
                .OrderBy(s => s.Goods.Sort).ThenByDescending(s => s.Goods.CreationTime);
            return await PageAsync(query, input, StoreMapper.ToPageDto);
        }

        /// <summary>
        /// Goods that are off shelf, or that belong to another store when StoreId is given, are
        /// outside the query, so GetOrNotFoundAsync gets no row for them.
        /// </summary>
        public async Task<GoodsDetailDto> GetAsync(Guid id, StoreGoodsDetailRequestDto input)
            => (await GetOrNotFoundAsync(OnShelf.WhereIf(input.StoreId.HasValue, g => g.StoreId == input.StoreId), id)).ToDetailDto();

        /// <summary>
        /// The on-shelf goods holding the SKUs asked for, each with only those SKUs.
        /// </summary>
        public async Task<ShopGoodsBySKUResponseDto> GetShopGoodsBySKUAsync(StoreGoodsBySkuRequestDto input)
        {
            // The filtered Include loads only the SKUs whose ids were asked for, and the Where
            // keeps on-shelf goods holding at least one of them. Example: ids s1 and s3, where s1
            // and s2 belong to on-shelf g1 and s3 to off-shelf g2, give g1 with s1 alone. Unknown
            // ids add nothing.
            var goods = await Db.StoreGoods.Include(g => g.Skus.Where(s => input.SkuIds.Contains(s.Id)))
                .Where(g => g.Status == GoodsStatus.OnShelf && g.Skus.Any(s => input.SkuIds.Contains(s.Id))).ToListAsync();
            return new ShopGoodsBySKUResponseDto { Goods = goods.Select(StoreMapper.ToShopDto).ToList() };
        }

        public async Task<GoodsDetailDto> GetGoodsInfoBySkuCode(StoreGoodsDetailBySkuCodeRequestDto input)
        {
            // Takes the first on-shelf goods with a SKU of this code; all of its SKUs are loaded,
            // not only the matching one.
            var goods = await OnShelf.FirstOrDefaultAsync(g => g.Skus.Any(s => s.SkuCode == input.SkuCode));
            // No match, including a SKU of off-shelf goods, throws naming the SKU type and the
            // code.
            return (goods ?? throw new EntityNotFoundException(typeof(StoreGoodsSkus), input.SkuCode)).ToDetailDto();
        }

        public async Task<ShopGoodsSkuReviewsPageResponseDto> GetShopGoodsSkuReviewsPageAsync(StoreGoodsSkuReviewsPageRequestDto input)
        {
            // Kept unordered so the same filter serves both the page and the average.
            var query = Db.StoreGoodsSkuReviews.Where(r => r.SkuId == input.SkuId);
            // Newest reviews first.
            var page = await PageAsync(query.OrderByDescending(r => r.CreationTime), input, StoreMapper.ToDto);
            // The average covers every review of the SKU, not just this page. The double? cast
            // makes AverageAsync give null for a SKU with no reviews, and that null becomes 0
            // here. Example: ratings 5, 4 and 3 give 4.0.
            return new ShopGoodsSkuReviewsPageResponseDto
            {
                TotalCount = page.TotalCount, Items = page.Items,
                AverageRating = await query.AverageAsync(r => (double?)r.Rating) ?? 0
            };
        }
    }
}
