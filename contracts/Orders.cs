/*
 * Contracts for store orders. The app service creates an order from SKU lines and an address, and
 * starts payment for a total order number. It also receives two payment callbacks, each keyed by a
 * payment channel id string. The store-side service pages and reads orders, changes their status,
 * remark, price or address, and closes them. Its order page, update and read types come from the
 * imported shop order namespaces.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using QuaviNia.XTime.Store.Store.App.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    public interface IStoreOrdersAppService
    {
        Task<CreateShopOrderResponseDto> CreateOrderAsync(StoreOrdersCreateRequestDto input);
        Task<TotalOrderResponseDto> StoreOrderPayFunctionAsync(TotalOrderRequestDto input);
        Task StoreOrderPayCallbackFunctionAsync(string paymentChannelsId);
        Task StoreShareAfterPayCallbackFunctionAsync(string paymentChannelsId);
    }
}

namespace QuaviNia.XTime.Store.Store.App.Dtos
{
    public class StoreOrdersCreateRequestDto
    {
        /// <summary>
        /// Required rejects a null list and MinLength(1) rejects an empty one, so an order request
        /// needs at least one line.
        /// </summary>
        [Required, MinLength(1)]
        public List<StoreOrderLineDto> Items { get; set; }

        [Required]
        public string Address { get; set; }

        public string Remark { get; set; }
    }

    public class StoreOrderLineDto
    {
        public Guid SkuId { get; set; }

        /// <summary>
        /// Rejects 0 and 10001, so each line orders between 1 and 10000 units.
        /// </summary>
        [Range(1, 10000)]
        public int Quantity { get; set; }
    }

    public class TotalOrderRequestDto
    {
        [Required]
        public string TotalOrderNo { get; set; }
    }

    public class TotalOrderResponseDto
    {
        public string PaymentNo { get; set; }

        public decimal Amount { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface IStoreOrdersStoreService
    {
        Task<PagedResultDto<OrdersPageResponseDto>> GetOrdersPageAsync(OrdersPageRequestDto input);
        Task<OrderCreateUpdateResponseDto> UpdateOrderStatusAsync(Guid id, UpdateOrderStatusRequestDto input);
        Task<OrderCreateUpdateResponseDto> UpdateOrderRemarkAsync(Guid id, UpdateOrderRemarkRequestDto input);
        Task<OrderCreateUpdateResponseDto> UpdateOrderPriceAsync(Guid id, UpdateOrderPriceRequestDto input);
        Task<OrderCreateUpdateResponseDto> UpdateOrderAddressAsync(Guid id, UpdateOrderAddressRequestDto input);
        Task<OrdersDto> GetOrderAsync(Guid id);
        Task<string> CloseOrderAsync(Guid id);
    }
}
