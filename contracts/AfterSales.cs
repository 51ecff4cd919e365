/*
 * Declares after-sales contracts. They cover an admin status change on an after-sales order,
 * creating an after-sales order against an order, and a refund callback keyed by a payment channel
 * id.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder;
using QuaviNia.XTime.Store.Store.App.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    public interface IStoreAfterSalesOrdersAdminService
    {
        Task<AfterSaleStatusChangeResponseDto> AfterSaleStatusChangeAsync(Guid id, AfterSaleStatusChangeRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Store.App
{
    public interface IStoreAfterSalesOrdersAppService
    {
        Task<CreateShopAfterSalesOrderResponseDto> StoreCreateAfterSalesOrderAsync(CreateStoreAfterSalesOrderRequestDto input);
        Task StoreAfterSaleOrderPaySplitRefundCallBackAsync(string paymentChannelsId);
    }
}

namespace QuaviNia.XTime.Store.Store.App.Dtos
{
    public class CreateStoreAfterSalesOrderRequestDto
    {
        public Guid OrderId { get; set; }

        /// <summary>
        /// The amount must lie between 0.01 and one billion inclusive, so zero or a negative amount
        /// fails validation.
        /// </summary>
        [Range(0.01, 1e9)]
        public decimal Amount { get; set; }

        public string Reason { get; set; }
    }
}
