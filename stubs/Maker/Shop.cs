// Stand-in for the maker's Shop module (not available here): only the types this module's code uses.
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Shop.Goods.Public.Dto
{
    public class ShopGoodsBySKUResponseDto { }
    public class ShopGoodsSkuReviewsPageResponseDto { }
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
