/*
 * Turns a cart of SKU lines into per-shop orders, starts payment for them and lets shop staff work
 * on them. CreateOrderAsync takes stock and groups lines by the SKU's shop under one total order
 * number. StoreOrderPayFunctionAsync starts one payment for the caller's unpaid orders of that
 * total and stamps its trade number on each, and ApplyPaymentAsync later marks orders with that
 * number paid. Staff changes go through ChangeAsync, which loads the order and its items, enforces
 * the unpaid rule when asked, and saves.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.BaoFu.Payment;
using QuaviNia.XTime.Shop.Order.Dto.Admin;
using QuaviNia.XTime.Shop.Shop.Dto.ShopOrder;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.App.Dtos;
using QuaviNia.XTime.Store.Store.Store;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Store;

/// <summary>
/// One shop's part of a customer's total order.
/// </summary>
public class StoreOrders : Entity, IStoreEntity
{
    public Guid StoreId { get; set; }

    public Guid UserId { get; set; }

    /// <summary>
    /// Shared by all orders made in one CreateOrderAsync call; payment works on the total.
    /// </summary>
    public string TotalOrderNo { get; set; }

    /// <summary>
    /// The total order number followed by the order's place in that call, counting from 1.
    /// </summary>
    public string OrderNo { get; set; }

    /// <summary>
    /// Sum of price times quantity over the items; staff can overwrite it while the order is
    /// unpaid.
    /// </summary>
    public decimal Amount { get; set; }

    public OrderStatus Status { get; set; }

    public string Address { get; set; }

    public string Remark { get; set; }

    /// <summary>
    /// Trade number of the latest payment started; ApplyPaymentAsync matches on it, and a price
    /// change clears it.
    /// </summary>
    public string PaymentNo { get; set; }

    public List<StoreOrderItems> Items { get; set; } = [];
}

public class StoreOrderItems : Entity
{
    public Guid StoreOrdersId { get; set; }

    public Guid SkuId { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Copied from the SKU when the order is made, so later SKU edits leave the line as it was.
    /// </summary>
    public decimal Price { get; set; }

    public int Quantity { get; set; }
}

public partial class StoreDbContext
{
    public DbSet<StoreOrders> StoreOrders { get; set; }

    public DbSet<StoreOrderItems> StoreOrderItems { get; set; }
}

public static partial class StoreMapper
{
    public static partial OrdersDto ToDto(this StoreOrders e);

    public static partial OrdersPageResponseDto ToPageDto(this StoreOrders e);
}

public class StoreOrdersAppService(StoreDbContext db, IHttpContextAccessor h, BaoFuPaymentClient baoFu)
    : StoreAppService(db, h), IStoreOrdersAppService, ITransientDependency
{
    /// <summary>
    /// Takes each SKU's stock and makes one order per shop under one total order number.
    /// </summary>
    public async Task<CreateShopOrderResponseDto> CreateOrderAsync(StoreOrdersCreateRequestDto input)
    {
        var userId = CurrentUserId;
        var ids = input.Items.Select(i => i.SkuId).ToList();
        // All SKUs are read in one query and keyed by Id; a SkuId sent on two lines is still one
        // entry.
        var skus = await Db.StoreGoodsSkus.Where(s => ids.Contains(s.Id)).ToDictionaryAsync(s => s.Id);
        // 17 digits of local time to the millisecond followed by a random number from 1000 to
        // 9999, 21 characters in all.
        var totalNo = DateTime.Now.ToString("yyyyMMddHHmmssfff") + Random.Shared.Next(1000, 10000);
        var orders = new List<StoreOrders>();
        foreach (var line in input.Items)
        {
            // An unknown SkuId throws; stock already taken for earlier lines was changed only in
            // memory and is not saved.
            var sku = skus.GetValueOrDefault(line.SkuId) ?? throw new EntityNotFoundException(typeof(StoreGoodsSkus), line.SkuId);
            // Checks against stock already lowered by earlier lines: a SKU with stock 5 on two
            // lines of 3 passes the first line and fails the second (2 < 3).
            if (sku.Stock < line.Quantity)
            {
                throw new UserFriendlyException($"{sku.Name} 库存不足");
            }
            sku.Stock -= line.Quantity;
            // One order per shop: later lines of the same shop join the order made for that shop's
            // first line.
            var order = orders.Find(o => o.StoreId == sku.StoreId);
            if (order == null)
            {
                // orders.Count is read before Add, so the first shop's order number ends in 1 and
                // the second shop's in 2.
                orders.Add(order = new StoreOrders { StoreId = sku.StoreId, UserId = userId, TotalOrderNo = totalNo, OrderNo = $"{totalNo}{orders.Count + 1}", Address = input.Address, Remark = input.Remark });
            }
            order.Items.Add(new StoreOrderItems { SkuId = sku.Id, Name = sku.Name, Price = sku.Price, Quantity = line.Quantity });
            // Example: lines of 2 × 12.50 and 1 × 3.00 in one shop give 28.00.
            order.Amount += sku.Price * line.Quantity;
        }
        // The orders and their items are written in the same save as the stock changes.
        Db.StoreOrders.AddRange(orders);
        await Db.SaveChangesAsync();
        // TotalAmount sums the shops' orders; with no items there are no orders and the total is
        // 0.
        return new() { TotalOrderNo = totalNo, TotalAmount = orders.Sum(o => o.Amount), Orders = orders.Select(o => o.ToDto()).ToList() };
    }

    /// <summary>
    /// One payment for the total's unpaid orders, each shop credited its order's amount.
    /// </summary>
    public async Task<TotalOrderResponseDto> StoreOrderPayFunctionAsync(TotalOrderRequestDto input)
    {
        var userId = CurrentUserId;
        // Only the caller's orders of that total that are still Unpaid; paid or closed ones are
        // left out of the amount.
        var orders = await Db.StoreOrders.Where(o => o.TotalOrderNo == input.TotalOrderNo && o.UserId == userId && o.Status == OrderStatus.Unpaid).ToListAsync();
        if (orders.Count == 0)
        {
            // Throws when the caller has no unpaid orders under that total.
            throw new UserFriendlyException("没有待支付的订单");
        }
        // Asks for the sum of the orders, with a split that credits each shop its order's amount,
        // keyed by StoreId as a string.
        var pay = baoFu.Start("PAY", orders.Sum(o => o.Amount), orders.ToDictionary(o => o.StoreId.ToString(), o => o.Amount));
        // Every order of the payment gets the same trade number; starting payment again replaces
        // it, so a notice for the earlier trade number no longer matches.
        orders.ForEach(o => o.PaymentNo = pay.TradeNo);
        await Db.SaveChangesAsync();
        return new() { PaymentNo = pay.TradeNo, Amount = pay.Amount };
    }

    /// <summary>
    /// Both callbacks run the same handling through ApplyPaymentAsync.
    /// </summary>
    public Task StoreOrderPayCallbackFunctionAsync(string paymentChannelsId) => ApplyPaymentAsync();

    public Task StoreShareAfterPayCallbackFunctionAsync(string paymentChannelsId) => ApplyPaymentAsync();

    private async Task ApplyPaymentAsync()
    {
        var pay = await baoFu.NotifyAsync("PAY");
        // A null notice, or one whose State isn't the client's Success value, changes nothing.
        if (pay?.State == BaoFuPaymentClient.Success)
        {
            // One UPDATE statement run in the database outside change tracking, so no
            // SaveChangesAsync follows. The Unpaid condition makes a repeated notice a no-op, and
            // orders whose PaymentNo was cleared by a price change don't match.
            await Db.StoreOrders.Where(o => o.PaymentNo == pay.TradeNo && o.Status == OrderStatus.Unpaid)
                .ExecuteUpdateAsync(s => s.SetProperty(o => o.Status, OrderStatus.Paid));
        }
    }
}

public class StoreOrdersStoreService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), IStoreOrdersStoreService, ITransientDependency
{
    public async Task<PagedResultDto<OrdersPageResponseDto>> GetOrdersPageAsync(OrdersPageRequestDto input)
    {
        // Filters apply only when given; OrderNo is a substring match.
        var query = (await InStoreAsync<StoreOrders>())
            .WhereIf(input.Status.HasValue, o => o.Status == input.Status)
            .WhereIf(!string.IsNullOrEmpty(input.OrderNo), o => o.OrderNo.Contains(input.OrderNo));
        // Newest orders first.
        return await PageAsync(query.OrderByDescending(o => o.CreationTime), input, o => o.ToPageDto());
    }

    /// <summary>
    /// Loads the order, rejects it when unpaidOnly is set and it isn't Unpaid, loads its Items,
    /// applies the change and saves. A throw from the change comes before the save, so nothing is
    /// written.
    /// </summary>
    private async Task<StoreOrders> ChangeAsync(Guid id, bool unpaidOnly, Action<StoreOrders> change)
    {
        var order = await GetInStoreAsync<StoreOrders>(id);
        if (unpaidOnly && order.Status != OrderStatus.Unpaid)
        {
            throw new UserFriendlyException("订单已支付或已关闭");
        }
        // GetOrderAsync maps these items and CloseOrderAsync reads them to restore stock.
        await Db.Entry(order).Collection(o => o.Items).LoadAsync();
        change(order);
        await Db.SaveChangesAsync();
        return order;
    }

    /// <summary>
    /// unpaidOnly defaults to false, so remark and address can change at any status.
    /// </summary>
    private async Task<OrderCreateUpdateResponseDto> UpdateAsync(Guid id, Action<StoreOrders> change, bool unpaidOnly = false) =>
        new() { Id = (await ChangeAsync(id, unpaidOnly, change)).Id };

    /// <summary>
    /// Allowed only from Paid or Shipped, and only to the enum value one above the current one. Any
    /// other pair throws inside the change, so nothing is saved.
    /// </summary>
    public Task<OrderCreateUpdateResponseDto> UpdateOrderStatusAsync(Guid id, UpdateOrderStatusRequestDto input) => UpdateAsync(id, o =>
        o.Status = o.Status is OrderStatus.Paid or OrderStatus.Shipped && input.Status == o.Status + 1
            ? input.Status : throw new UserFriendlyException($"订单不能从 {o.Status} 改为 {input.Status}"));

    public Task<OrderCreateUpdateResponseDto> UpdateOrderRemarkAsync(Guid id, UpdateOrderRemarkRequestDto input) =>
        UpdateAsync(id, o => o.Remark = input.Remark);

    /// <summary>
    /// A payment asked for at the old price no longer pays the order.
    /// </summary>
    public Task<OrderCreateUpdateResponseDto> UpdateOrderPriceAsync(Guid id, UpdateOrderPriceRequestDto input) =>
        UpdateAsync(id, o => (o.Amount, o.PaymentNo) = (input.Amount, null), true);

    public Task<OrderCreateUpdateResponseDto> UpdateOrderAddressAsync(Guid id, UpdateOrderAddressRequestDto input) =>
        UpdateAsync(id, o => o.Address = input.Address);

    /// <summary>
    /// Reuses ChangeAsync with an empty change just to load the order and its items.
    /// </summary>
    public async Task<OrdersDto> GetOrderAsync(Guid id) => (await ChangeAsync(id, false, _ => { })).ToDto();

    /// <summary>
    /// Closes an unpaid order and puts its stock back; the answer is the order number.
    /// </summary>
    public async Task<string> CloseOrderAsync(Guid id)
    {
        // The status change is saved inside ChangeAsync, so this transaction is what ties it to
        // the stock restore. If anything fails before CommitAsync, disposing the uncommitted
        // transaction rolls both back.
        await using var transaction = await Db.Database.BeginTransactionAsync();
        // Only Unpaid orders can be closed; others throw before anything changes.
        var order = await ChangeAsync(id, true, o => o.Status = OrderStatus.Closed);
        // Each item's quantity goes back onto its SKU; an item whose SKU is no longer found is
        // skipped.
        foreach (var item in order.Items)
        {
            (await Db.StoreGoodsSkus.FindAsync(item.SkuId))?.Stock += item.Quantity;
        }
        await Db.SaveChangesAsync();
        await transaction.CommitAsync();
        // Answers with the order number, not the id.
        return order.OrderNo;
    }
}
