/*
 * Contracts for a store's goods and their SKUs. The public service pages single SKUs by store,
 * category and keyword, and reads goods details by id or by SKU code. It also fetches goods for a
 * list of SKU ids and pages SKU reviews. The store-side service pages, creates, updates, deletes
 * and reads goods, and sets their shelf status and recommend flag. Goods details extend the shop
 * module's ShopGoodsDto, and SKU rows extend its ShopGoodsSkuDto. Every store-side write returns
 * only the goods Id.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Shop.Goods.Public.Dto;
using QuaviNia.XTime.Store.Store.Public.Dtos;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    /// <summary>
    /// Explicit integer values, so 0 is OffShelf and 1 is OnShelf in stored or sent data.
    /// </summary>
    public enum GoodsStatus
    {
        OffShelf = 0,
        OnShelf = 1
    }

    public interface IStoreGoodsAdminAppService
    {
    }
}

namespace QuaviNia.XTime.Store.Store.Public
{
    public interface IStoreGoodsPublicAppService
    {
        Task<PagedResultDto<GoodSkuPageResponseDto>> GetGoodSkuPageAsync(StoreGoodSkuPageRequestDto input);
        Task<GoodsDetailDto> GetAsync(Guid id, StoreGoodsDetailRequestDto input);
        Task<ShopGoodsBySKUResponseDto> GetShopGoodsBySKUAsync(StoreGoodsBySkuRequestDto input);
        Task<GoodsDetailDto> GetGoodsInfoBySkuCode(StoreGoodsDetailBySkuCodeRequestDto input);
        Task<ShopGoodsSkuReviewsPageResponseDto> GetShopGoodsSkuReviewsPageAsync(StoreGoodsSkuReviewsPageRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Store.Public.Dtos
{
    /// <summary>
    /// One SKU of on-shelf goods, with its goods' name.
    /// </summary>
    public class GoodSkuPageResponseDto : ShopGoodsSkuDto
    {
        public Guid GoodsId { get; set; }

        public Guid StoreId { get; set; }

        public string GoodsName { get; set; }
    }

    /// <summary>
    /// Every filter is optional: StoreId and CategoryId are nullable, and Keyword has no Required
    /// rule.
    /// </summary>
    public class StoreGoodSkuPageRequestDto : PagedResultRequestDto
    {
        public Guid? StoreId { get; set; }

        public Guid? CategoryId { get; set; }

        public string Keyword { get; set; }
    }

    public class GoodsDetailDto : ShopGoodsDto
    {
        public Guid? CategoryId { get; set; }

        public GoodsStatus Status { get; set; }

        public bool IsRecommend { get; set; }

        public string Introduce { get; set; }

        public int Sort { get; set; }
    }

    /// <summary>
    /// With a shop given, goods of another shop are not found.
    /// </summary>
    public class StoreGoodsDetailRequestDto
    {
        public Guid? StoreId { get; set; }
    }

    /// <summary>
    /// Required rejects only a null list; an empty SkuIds list still passes validation.
    /// </summary>
    public class StoreGoodsBySkuRequestDto
    {
        [Required]
        public List<Guid> SkuIds { get; set; }
    }

    public class StoreGoodsDetailBySkuCodeRequestDto
    {
        [Required]
        public string SkuCode { get; set; }
    }

    public class StoreGoodsSkuReviewsPageRequestDto : PagedResultRequestDto
    {
        public Guid SkuId { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface IStoreGoodsStoreAppService
    {
        Task<PagedResultDto<GoodsPageResponseDto>> GetGoodsPageAsync(GoodsPageRequestDto input);
        Task<GoodsCreateUpdateResponseDto> CreateGoodsAsync(StoreGoodsCreateRequestDto input);
        Task<GoodsCreateUpdateResponseDto> UpdateGoodsAsync(Guid id, StoreGoodsUpdateRequestDto input);
        Task<GoodsCreateUpdateResponseDto> DeleteGoodsAsync(Guid id);
        Task<StoreGoodsDetailDto> GetGoodsAsync(Guid id);
        /// <summary>
        /// The introduce text has its own call that returns a plain string. GetGoodsAsync returns
        /// the full detail, which also carries Introduce.
        /// </summary>
        Task<string> GetGoodsIntroduceAsync(Guid id);
        Task<GoodsCreateUpdateResponseDto> UpdateGoodsStatusAsync(Guid id, GoodsStatusRequestDto input);
        Task<GoodsCreateUpdateResponseDto> UpdateIsRecommendGoodsAsync(Guid id, GoodsIsRecommendRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    public class GoodsPageRequestDto : PagedResultRequestDto
    {
        public string Name { get; set; }

        public Guid? CategoryId { get; set; }

        /// <summary>
        /// Nullable, unlike the Status in responses, so a page request can leave the status out.
        /// </summary>
        public GoodsStatus? Status { get; set; }
    }

    public class GoodsPageResponseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid? CategoryId { get; set; }

        public GoodsStatus Status { get; set; }

        public bool IsRecommend { get; set; }

        public int Sort { get; set; }
    }

    public class GoodsCreateUpdateResponseDto
    {
        public Guid Id { get; set; }
    }

    /// <summary>
    /// Creating takes exactly the update shape, since this type adds no members.
    /// </summary>
    public class StoreGoodsCreateRequestDto : StoreGoodsUpdateRequestDto
    {
    }

    public class StoreGoodsUpdateRequestDto
    {
        [Required, StringLength(100)]
        public string Name { get; set; }

        public Guid? CategoryId { get; set; }

        public string Introduce { get; set; }

        public int Sort { get; set; }

        /// <summary>
        /// Required rejects a null Skus list and MinLength(1) rejects an empty one. A request
        /// therefore needs at least one SKU entry to pass validation.
        /// </summary>
        [Required, MinLength(1)]
        public List<StoreGoodsSkuRequestDto> Skus { get; set; }
    }

    public class StoreGoodsSkuRequestDto
    {
        [Required]
        public string SkuCode { get; set; }

        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Range(0, double.MaxValue) allows a price of 0 but fails -0.01. Stock below likewise
        /// fails at -1.
        /// </summary>
        [Range(0, double.MaxValue)]
        public decimal Price { get; set; }

        [Range(0, int.MaxValue)]
        public int Stock { get; set; }
    }

    public class StoreGoodsDetailDto : GoodsDetailDto
    {
    }

    public class GoodsStatusRequestDto
    {
        public GoodsStatus Status { get; set; }
    }

    public class GoodsIsRecommendRequestDto
    {
        public bool IsRecommend { get; set; }
    }
}
