using QuaviNia.XTime.Shop.Goods.Public.Dto;
using QuaviNia.XTime.Store.Store.Public.Dtos;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store
{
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
    public class GoodSkuPageResponseDto { }
    public class StoreGoodSkuPageRequestDto : PagedResultRequestDto { }
    public class GoodsDetailDto { }
    public class StoreGoodsDetailRequestDto { }
    public class StoreGoodsBySkuRequestDto { }
    public class StoreGoodsDetailBySkuCodeRequestDto { }
    public class StoreGoodsSkuReviewsPageRequestDto : PagedResultRequestDto { }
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
        Task<string> GetGoodsIntroduceAsync(Guid id);
        Task<GoodsCreateUpdateResponseDto> UpdateGoodsStatusAsync(Guid id, GoodsStatusRequestDto input);
        Task<GoodsCreateUpdateResponseDto> UpdateIsRecommendGoodsAsync(Guid id, GoodsIsRecommendRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    public class GoodsPageRequestDto : PagedResultRequestDto { }
    public class GoodsPageResponseDto { }
    public class GoodsCreateUpdateResponseDto { }
    public class StoreGoodsCreateRequestDto { }
    public class StoreGoodsUpdateRequestDto { }
    public class StoreGoodsDetailDto { }
    public class GoodsStatusRequestDto { }
    public class GoodsIsRecommendRequestDto { }
}
