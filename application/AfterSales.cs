/*
 * Tracks refund requests on shop orders and their path through the payment provider. A customer
 * files a request on one of their own paid, shipped or completed orders. A shop admin approves or
 * rejects it, and approval starts a provider refund whose trade number is stored as RefundNo. The
 * provider's refund notification is then matched by that number and either marks request and order
 * refunded, or returns the request to Applied.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.BaoFu.Payment;
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.ShopAfterSalesOrder;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.App;
using QuaviNia.XTime.Store.Store.App.Dtos;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Store;

/// <summary>
/// A customer's refund request on a paid order.
/// </summary>
public class StoreAfterSalesOrders : Entity, IStoreEntity
{
    public Guid StoreId { get; set; }

    public Guid OrderId { get; set; }

    public decimal Amount { get; set; }

    public string Reason { get; set; }

    public AfterSaleStatus Status { get; set; }

    public string RefundNo { get; set; }
}

public partial class StoreDbContext
{
    public DbSet<StoreAfterSalesOrders> StoreAfterSalesOrders { get; set; }
}

public class StoreAfterSalesOrdersAppService(StoreDbContext db, IHttpContextAccessor h, BaoFuPaymentClient baoFu)
    : StoreAppService(db, h), IStoreAfterSalesOrdersAppService, ITransientDependency
{
    public async Task<CreateShopAfterSalesOrderResponseDto> StoreCreateAfterSalesOrderAsync(CreateStoreAfterSalesOrderRequestDto input)
    {
        var userId = CurrentUserId;
        // The order must belong to the signed-in user; another user's order id is reported as not
        // found, the same as an unknown id.
        var order = await Db.StoreOrders.FirstOrDefaultAsync(o => o.Id == input.OrderId && o.UserId == userId)
                    ?? throw new EntityNotFoundException(typeof(StoreOrders), input.OrderId);
        // Three refusals share one message: a wrong order status, an amount above what was paid
        // (100 paid allows up to 100, not 120), or another request on the order that is still
        // Applied or Approved.
        if (order.Status is not (OrderStatus.Paid or OrderStatus.Shipped or OrderStatus.Completed) || input.Amount > order.Amount
            || await Db.StoreAfterSalesOrders.AnyAsync(a => a.OrderId == order.Id && (a.Status == AfterSaleStatus.Applied || a.Status == AfterSaleStatus.Approved)))
        {
            throw new UserFriendlyException("只能对已支付、无进行中售后的订单申请不超过实付金额的退款");
        }
        // Status is not set, so the request starts at the enum's default value.
        var request = new StoreAfterSalesOrders { StoreId = order.StoreId, OrderId = order.Id, Amount = input.Amount, Reason = input.Reason };
        Db.StoreAfterSalesOrders.Add(request);
        await Db.SaveChangesAsync();
        return new() { Id = request.Id };
    }

    /// <summary>
    /// The provider's refund notification: on success request and order are refunded, on failure the request
    /// may be decided again.
    /// </summary>
    public async Task StoreAfterSaleOrderPaySplitRefundCallBackAsync(string paymentChannelsId)
    {
        var refund = await baoFu.NotifyAsync("REFUND");
        // Unreadable notifications, and trade numbers with no matching request, are ignored.
        var request = refund == null ? null : await Db.StoreAfterSalesOrders.FirstOrDefaultAsync(a => a.RefundNo == refund.TradeNo);
        if (request == null)
        {
            return;
        }
        // Any state other than success sends the request back to Applied, where
        // AfterSaleStatusChangeAsync accepts it again.
        request.Status = refund.State == BaoFuPaymentClient.Success ? AfterSaleStatus.Refunded : AfterSaleStatus.Applied;
        if (request.Status == AfterSaleStatus.Refunded)
        {
            (await Db.StoreOrders.FirstAsync(o => o.Id == request.OrderId)).Status = OrderStatus.Refunded;
        }
        await Db.SaveChangesAsync();
    }
}

public class StoreAfterSalesOrdersAdminService(StoreDbContext db, IHttpContextAccessor h, BaoFuPaymentClient baoFu)
    : StoreAppService(db, h), IStoreAfterSalesOrdersAdminService, ITransientDependency
{
    /// <summary>
    /// Approving asks the provider to refund from the shop's account; the refund callback completes it.
    /// </summary>
    public async Task<AfterSaleStatusChangeResponseDto> AfterSaleStatusChangeAsync(Guid id, AfterSaleStatusChangeRequestDto input)
    {
        var request = await GetOrNotFoundAsync(Db.StoreAfterSalesOrders, id);
        // Only an Applied request can change, and only to Approved or Rejected.
        if (request.Status != AfterSaleStatus.Applied || input.Status is not (AfterSaleStatus.Approved or AfterSaleStatus.Rejected))
        {
            throw new UserFriendlyException($"售后单不能从 {request.Status} 改为 {input.Status}");
        }
        if (input.Status == AfterSaleStatus.Approved)
        {
            var order = await Db.StoreOrders.FirstAsync(o => o.Id == request.OrderId);
            // The refund is taken from the shop's provider account, named by the shop id string,
            // and the returned trade number is what the callback later matches.
            request.RefundNo = baoFu.Debit("REFUND", order.StoreId.ToString(), request.Amount).TradeNo;
        }
        request.Status = input.Status;
        await Db.SaveChangesAsync();
        return new() { Id = request.Id, RefundNo = request.RefundNo };
    }
}
