// Stand-in for the maker's Shop module (not available here): only the types this module's code uses.
using System.ComponentModel.DataAnnotations;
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
    public class CreateShopOrderResponseDto
    {
        public string TotalOrderNo { get; set; }

        public decimal TotalAmount { get; set; }

        public List<QuaviNia.XTime.Shop.Order.Dto.Admin.OrdersDto> Orders { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder
{
    public class CreateShopAfterSalesOrderResponseDto
    {
        public Guid Id { get; set; }
    }
}

namespace QuaviNia.XTime.Shop.Order.Dto.Admin
{
    public enum OrderStatus { Unpaid, Paid, Shipped, Completed, Closed, Refunded }

    public enum AfterSaleStatus { Applied, Approved, Rejected, Refunded }

    public class OrdersPageResponseDto
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public string OrderNo { get; set; }

        public decimal Amount { get; set; }

        public OrderStatus Status { get; set; }

        public string Address { get; set; }

        public string Remark { get; set; }

        public DateTime CreationTime { get; set; }
    }

    public class OrdersDto : OrdersPageResponseDto
    {
        public List<OrderItemDto> Items { get; set; }
    }

    public class OrderItemDto
    {
        public Guid SkuId { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        public int Quantity { get; set; }
    }

    public class OrdersPageRequestDto : PagedResultRequestDto
    {
        public OrderStatus? Status { get; set; }

        public string OrderNo { get; set; }
    }

    public class OrderCreateUpdateResponseDto
    {
        public Guid Id { get; set; }
    }

    public class UpdateOrderStatusRequestDto
    {
        public OrderStatus Status { get; set; }
    }

    public class UpdateOrderRemarkRequestDto
    {
        public string Remark { get; set; }
    }

    public class UpdateOrderPriceRequestDto
    {
        [Range(0.01, 1e9)]
        public decimal Amount { get; set; }
    }

    public class UpdateOrderAddressRequestDto
    {
        [Required]
        public string Address { get; set; }
    }

    public class AfterSaleStatusChangeRequestDto
    {
        public AfterSaleStatus Status { get; set; }
    }

    public class AfterSaleStatusChangeResponseDto
    {
        public Guid Id { get; set; }

        public string RefundNo { get; set; }
    }
}
