// Stand-in for the maker's Shop module (not available here): only the types this module's code uses.
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Goods.Public.Dto
{
    public class ShopGoodsSkuDto
    {
        public Guid Id { get; set; }

        public string SkuCode { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        public int Stock { get; set; }
    }

    public class ShopGoodsDto
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public string Name { get; set; }

        public List<ShopGoodsSkuDto> Skus { get; set; }
    }

    public class ShopGoodsBySKUResponseDto
    {
        public List<ShopGoodsDto> Goods { get; set; }
    }

    public class ShopGoodsSkuReviewDto
    {
        public Guid Id { get; set; }

        public Guid UserId { get; set; }

        public int Rating { get; set; }

        public string Content { get; set; }

        public DateTime CreationTime { get; set; }
    }

    public class ShopGoodsSkuReviewsPageResponseDto : PagedResultDto<ShopGoodsSkuReviewDto>
    {
        public double AverageRating { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopOrder
{
    public class CreateShopOrderResponseDto { }
}

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder
{
    public class CreateShopAfterSalesOrderResponseDto { }
}

namespace QuaviNia.XTime.Shop.Order.Dto.Admin
{
    public class OrdersDto { }
    public class OrdersPageRequestDto : PagedResultRequestDto { }
    public class OrdersPageResponseDto { }
    public class OrderCreateUpdateResponseDto { }
    public class UpdateOrderStatusRequestDto { }
    public class UpdateOrderRemarkRequestDto { }
    public class UpdateOrderPriceRequestDto { }
    public class UpdateOrderAddressRequestDto { }
    public class AfterSaleStatusChangeRequestDto { }
    public class AfterSaleStatusChangeResponseDto { }
}
