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

namespace QuaviNia.XTime.Store.Store
{
    /// <summary>
    /// One shop's part of a customer's total order.
    /// </summary>
    public class StoreOrders : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public Guid UserId { get; set; }

        public string TotalOrderNo { get; set; }

        public string OrderNo { get; set; }

        public decimal Amount { get; set; }

        public OrderStatus Status { get; set; }

        public string Address { get; set; }

        public string Remark { get; set; }

        public string PaymentNo { get; set; }

        public List<StoreOrderItems> Items { get; set; } = [];
    }

    public class StoreOrderItems : Entity
    {
        public Guid StoreOrdersId { get; set; }

        public Guid SkuId { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }

        public int Quantity { get; set; }
    }
}

namespace QuaviNia.XTime.Store
{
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
}

namespace QuaviNia.XTime.Store.Store
{
    public class StoreOrdersAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor, BaoFuPaymentClient baoFu)
        : StoreAppService(db, httpContextAccessor), IStoreOrdersAppService, ITransientDependency
    {
        private readonly IHttpContextAccessor _http = httpContextAccessor;

        /// <summary>
        /// Takes the stock of each SKU and makes one order per shop under one total order number.
        /// </summary>
        public async Task<CreateShopOrderResponseDto> CreateOrderAsync(StoreOrdersCreateRequestDto input)
        {
            var userId = CurrentUserId;
            var ids = input.Items.Select(i => i.SkuId).ToList();
            var skus = await Db.StoreGoodsSkus.Where(s => ids.Contains(s.Id)).ToDictionaryAsync(s => s.Id);
            var totalNo = DateTime.Now.ToString("yyyyMMddHHmmssfff") + Random.Shared.Next(1000, 10000);
            var orders = new List<StoreOrders>();
            foreach (var line in input.Items)
            {
                var sku = skus.GetValueOrDefault(line.SkuId) ?? throw new EntityNotFoundException(typeof(StoreGoodsSkus), line.SkuId);
                if (sku.Stock < line.Quantity)
                {
                    throw new UserFriendlyException($"{sku.Name} 库存不足");
                }
                sku.Stock -= line.Quantity;
                var order = orders.Find(o => o.StoreId == sku.StoreId);
                if (order == null)
                {
                    orders.Add(order = new StoreOrders { StoreId = sku.StoreId, UserId = userId, TotalOrderNo = totalNo, OrderNo = $"{totalNo}{orders.Count + 1}", Address = input.Address, Remark = input.Remark });
                }
                order.Items.Add(new StoreOrderItems { SkuId = sku.Id, Name = sku.Name, Price = sku.Price, Quantity = line.Quantity });
                order.Amount += sku.Price * line.Quantity;
            }
            Db.StoreOrders.AddRange(orders);
            await Db.SaveChangesAsync();
            return new() { TotalOrderNo = totalNo, TotalAmount = orders.Sum(o => o.Amount), Orders = orders.Select(o => o.ToDto()).ToList() };
        }

        /// <summary>
        /// Asks the provider for one payment of the total's unpaid orders, each shop credited its order's amount.
        /// </summary>
        public async Task<TotalOrderResponseDto> StoreOrderPayFunctionAsync(TotalOrderRequestDto input)
        {
            var userId = CurrentUserId;
            var orders = await Db.StoreOrders.Where(o => o.TotalOrderNo == input.TotalOrderNo && o.UserId == userId && o.Status == OrderStatus.Unpaid).ToListAsync();
            if (orders.Count == 0)
            {
                throw new UserFriendlyException("没有待支付的订单");
            }
            var pay = baoFu.Pay(orders.ToDictionary(o => o.StoreId.ToString(), o => o.Amount));
            orders.ForEach(o => o.PaymentNo = pay.TradeNo);
            await Db.SaveChangesAsync();
            return new() { PaymentNo = pay.TradeNo, Amount = pay.Amount };
        }

        public Task StoreOrderPayCallbackFunctionAsync(string paymentChannelsId) => ApplyPaymentAsync();

        public Task StoreShareAfterPayCallbackFunctionAsync(string paymentChannelsId) => ApplyPaymentAsync();

        /// <summary>
        /// Marks the orders of a payment paid when the provider's posted notification confirms it.
        /// </summary>
        private async Task ApplyPaymentAsync()
        {
            var pay = await baoFu.NotifyAsync("PAY", _http.HttpContext!.Request.Body);
            if (pay?.State == BaoFuPaymentClient.Success)
            {
                var orders = await Db.StoreOrders.Where(o => o.PaymentNo == pay.TradeNo && o.Status == OrderStatus.Unpaid).ToListAsync();
                orders.ForEach(o => o.Status = OrderStatus.Paid);
                await Db.SaveChangesAsync();
            }
        }
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public class StoreOrdersStoreService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), IStoreOrdersStoreService, ITransientDependency
    {
        public async Task<PagedResultDto<OrdersPageResponseDto>> GetOrdersPageAsync(OrdersPageRequestDto input)
        {
            var storeId = await GetCurrentStoreIdAsync();
            var query = Db.StoreOrders.Where(o => o.StoreId == storeId)
                .WhereIf(input.Status.HasValue, o => o.Status == input.Status)
                .WhereIf(!string.IsNullOrEmpty(input.OrderNo), o => o.OrderNo.Contains(input.OrderNo))
                .OrderByDescending(o => o.CreationTime);
            return await PageAsync(query, input, o => o.ToPageDto());
        }

        private async Task<OrderCreateUpdateResponseDto> ChangeAsync(Guid id, Action<StoreOrders> change)
        {
            var order = await GetInStoreAsync<StoreOrders>(id);
            change(order);
            await Db.SaveChangesAsync();
            return new() { Id = order.Id, Status = order.Status, Amount = order.Amount };
        }

        private static void EnsureUnpaid(StoreOrders order)
        {
            if (order.Status != OrderStatus.Unpaid)
            {
                throw new UserFriendlyException("只能修改未支付的订单");
            }
        }

        /// <summary>
        /// Paid orders are shipped, shipped ones completed.
        /// </summary>
        public Task<OrderCreateUpdateResponseDto> UpdateOrderStatusAsync(Guid id, UpdateOrderStatusRequestDto input) => ChangeAsync(id, o =>
        {
            if (o.Status is not (OrderStatus.Paid or OrderStatus.Shipped) || input.Status != o.Status + 1)
            {
                throw new UserFriendlyException($"订单不能从 {o.Status} 改为 {input.Status}");
            }
            o.Status = input.Status;
        });

        public Task<OrderCreateUpdateResponseDto> UpdateOrderRemarkAsync(Guid id, UpdateOrderRemarkRequestDto input) =>
            ChangeAsync(id, o => o.Remark = input.Remark);

        /// <summary>
        /// A new price on an unpaid order; a payment asked for at the old price no longer pays it.
        /// </summary>
        public Task<OrderCreateUpdateResponseDto> UpdateOrderPriceAsync(Guid id, UpdateOrderPriceRequestDto input) => ChangeAsync(id, o =>
        {
            EnsureUnpaid(o);
            (o.Amount, o.PaymentNo) = (input.Amount, null);
        });

        public Task<OrderCreateUpdateResponseDto> UpdateOrderAddressAsync(Guid id, UpdateOrderAddressRequestDto input) =>
            ChangeAsync(id, o => o.Address = input.Address);

        public async Task<OrdersDto> GetOrderAsync(Guid id)
        {
            var order = await GetInStoreAsync<StoreOrders>(id);
            await Db.Entry(order).Collection(o => o.Items).LoadAsync();
            return order.ToDto();
        }

        /// <summary>
        /// Closes an unpaid order and returns its stock; the answer is the order number.
        /// </summary>
        public async Task<string> CloseOrderAsync(Guid id)
        {
            var order = await GetInStoreAsync<StoreOrders>(id);
            EnsureUnpaid(order);
            await Db.Entry(order).Collection(o => o.Items).LoadAsync();
            foreach (var item in order.Items)
            {
                (await Db.StoreGoodsSkus.FindAsync(item.SkuId))?.Stock += item.Quantity;
            }
            order.Status = OrderStatus.Closed;
            await Db.SaveChangesAsync();
            return order.OrderNo;
        }
    }
}
