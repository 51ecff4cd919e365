/*
 * Handles appointment bookings: shops list bookable items and their attribute settings, customers
 * book and cancel appointments, and shop and admin users manage both. All services share
 * AppointmentAppService, whose SKUs query fixes one ordering plus the shop and enabled filters
 * used by every item list. Public and customer-app services see only enabled items; shop services
 * see every item of the current shop; admin services see every item of one shop or all shops. A
 * booking copies the item's shop and price when made, and customers reach their bookings through
 * Own.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Appointment;
using QuaviNia.XTime.Store.Appointment.Admin;
using QuaviNia.XTime.Store.Appointment.Admin.Dtos;
using QuaviNia.XTime.Store.Appointment.App;
using QuaviNia.XTime.Store.Appointment.App.Dtos;
using QuaviNia.XTime.Store.Appointment.Public;
using QuaviNia.XTime.Store.Appointment.Public.Dtos;
using QuaviNia.XTime.Store.Appointment.Store;
using QuaviNia.XTime.Store.Appointment.Store.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using AdminRow = QuaviNia.XTime.Store.Appointment.Admin.Dtos.AppointmentSKUsPageResponseDto;
using AppShop = QuaviNia.XTime.Store.Appointment.App.Dtos.AppointmentSKUsPageResponseDto;
using PublicRow = QuaviNia.XTime.Store.Appointment.Public.Dtos.AppointmentSKUsPageResponseDto;
using PublicShop = QuaviNia.XTime.Store.Appointment.Public.Dtos.AppointmentSKUsListDto;
using StoreRow = QuaviNia.XTime.Store.Appointment.Store.Dtos.AppointmentSKUsListDto;

namespace QuaviNia.XTime.Store;

/// <summary>
/// 预约属性配置; its rows are written by other modules.
/// </summary>
public class AppointmentAttributes : Entity, IStoreEntity
{
    public Guid StoreId { get; set; }

    public string Name { get; set; }

    public string Type { get; set; }

    public string Options { get; set; }

    public int Sort { get; set; }
}

/// <summary>
/// 可预约项目
/// </summary>
public class AppointmentSKUs : Entity, IStoreEntity
{
    public Guid StoreId { get; set; }

    public string Name { get; set; }

    public string Image { get; set; }

    public decimal Price { get; set; }

    public int Duration { get; set; }

    public Guid? StaffInfoId { get; set; }

    public bool IsEnabled { get; set; }

    public bool IsHot { get; set; }

    public bool IsTop { get; set; }

    public int Sort { get; set; }

    public string Description { get; set; }
}

/// <summary>
/// 预约单
/// </summary>
public class AppointmentOrders : Entity, IStoreEntity
{
    public Guid StoreId { get; set; }

    public Guid UserId { get; set; }

    public Guid AppointmentSKUId { get; set; }

    public string OrderNo { get; set; }

    /// <summary>
    /// The item's price at booking time; later price changes do not alter it.
    /// </summary>
    public decimal Amount { get; set; }

    /// <summary>
    /// Checked against the server's local DateTime.Now at booking.
    /// </summary>
    public DateTime AppointmentTime { get; set; }

    public AppointmentOrderStatus Status { get; set; }

    public string Remark { get; set; }
}

/// <summary>
/// Base of the appointment services: the queries they share.
/// </summary>
public abstract class AppointmentAppService(StoreDbContext db, IHttpContextAccessor h) : StoreAppService(db, h)
{
    /// <summary>
    /// Items of a shop (or of all shops), top ones first, then by Sort and newest.
    /// </summary>
    protected IQueryable<AppointmentSKUs> SKUs(Guid? storeId, bool enabledOnly) =>
        Db.AppointmentSKUs.Where(e => (storeId == null || e.StoreId == storeId) && (!enabledOnly || e.IsEnabled))
            .OrderByDescending(e => e.IsTop).ThenBy(e => e.Sort).ThenByDescending(e => e.CreationTime);

    /// <summary>
    /// The store is looked up before the item query runs, because tuple parts are evaluated left to
    /// right; the items are the shop's enabled ones in SKUs order.
    /// </summary>
    protected async Task<(string StoreName, List<AppointmentSKUs> SKUs)> GetShopAsync(Guid storeId) =>
        ((await GetOrNotFoundAsync(Db.Stores, storeId)).Name, await SKUs(storeId, true).ToListAsync());

    /// <summary>
    /// Ordering runs in the database, and mapping to DTOs runs in memory after ToListAsync;
    /// attributes with equal Sort come newest first.
    /// </summary>
    protected async Task<List<AppointmentAttributesListDto>> AttributesAsync(Guid storeId) =>
        (await Db.AppointmentAttributes.Where(a => a.StoreId == storeId).OrderBy(a => a.Sort)
            .ThenByDescending(a => a.CreationTime).ToListAsync()).Select(a => a.ToDto()).ToList();
}

public class AppointmentAttributesPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : AppointmentAppService(db, h), IAppointmentAttributesPublicAppService, ITransientDependency
{
    /// <summary>
    /// Returns any shop's attributes, chosen by the caller's StoreId.
    /// </summary>
    public Task<List<AppointmentAttributesListDto>> GetList(AppointmentAttributesListRequestDto input) => AttributesAsync(input.StoreId);
}

public class AppointmentAttributesStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : AppointmentAppService(db, h), IAppointmentAttributesStoreAppService, ITransientDependency
{
    /// <summary>
    /// Returns only the current shop's attributes.
    /// </summary>
    public async Task<List<AppointmentAttributesListDto>> GetList() => await AttributesAsync(await GetCurrentStoreIdAsync());
}

public class AppointmentSKUsAdminAppService(StoreDbContext db, IHttpContextAccessor h)
    : AppointmentAppService(db, h), IAppointmentSKUsAdminAppService, ITransientDependency
{
    /// <summary>
    /// A null StoreId lists every shop's items; disabled items are included.
    /// </summary>
    public Task<PagedResultDto<AdminRow>> GetPageAsync(AppointmentSKUsPageRequestDto input) =>
        PageAsync(SKUs(input.StoreId, false), input, e => e.ToAdminRow());

    /// <summary>
    /// Looked up in the whole table, with no shop or enabled filter.
    /// </summary>
    public async Task<AppointmentSKUsDto> SelectAsync(Guid id) => (await GetOrNotFoundAsync(Db.AppointmentSKUs, id)).ToDto();

    /// <summary>
    /// ExecuteUpdateAsync sends one UPDATE straight to the database, so no entities are loaded and
    /// no SaveChangesAsync is needed. Ids that match no row are skipped silently, and an empty list
    /// changes nothing.
    /// </summary>
    public Task UpdateIsHot(UpdateIsHotRequestDto input) =>
        Db.AppointmentSKUs.Where(e => input.Ids.Contains(e.Id)).ExecuteUpdateAsync(s => s.SetProperty(e => e.IsHot, input.IsHot));

    /// <summary>
    /// The same bulk update as UpdateIsHot, for the top flag that puts items first in SKUs order.
    /// </summary>
    public Task UpdateIsTop(UpdateIsTopRequestDto input) =>
        Db.AppointmentSKUs.Where(e => input.Ids.Contains(e.Id)).ExecuteUpdateAsync(s => s.SetProperty(e => e.IsTop, input.IsTop));

    /// <summary>
    /// Unlike the flags, Sort is set on one tracked entity and then saved.
    /// </summary>
    public async Task UpdateSort(UpdateSortRequestDto input)
    {
        (await GetOrNotFoundAsync(Db.AppointmentSKUs, input.Id)).Sort = input.Sort;
        await Db.SaveChangesAsync();
    }
}

public class AppointmentSKUsStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : AppointmentAppService(db, h), IAppointmentSKUsStoreAppService, ITransientDependency
{
    /// <summary>
    /// Lists the current shop's items, disabled ones included, in SKUs order.
    /// </summary>
    public async Task<List<StoreRow>> GetListAsync() =>
        (await SKUs(await GetCurrentStoreIdAsync(), false).ToListAsync()).Select(e => e.ToStoreRow()).ToList();

    public async Task DeleteAsync(Guid id)
    {
        // The item is fetched through GetInStoreAsync, as are the update and select below, rather
        // than by id alone.
        Db.AppointmentSKUs.Remove(await GetInStoreAsync<AppointmentSKUs>(id));
        await Db.SaveChangesAsync();
    }

    public async Task UpdateAsync(Guid id, AppointmentSKUsUpdateDto input)
    {
        input.Apply(await GetInStoreAsync<AppointmentSKUs>(id));
        await Db.SaveChangesAsync();
    }

    /// <summary>
    /// All new items get the current shop's id and are saved together in one SaveChangesAsync.
    /// </summary>
    public async Task InsertAsync(List<AppointmentSKUsCreateDto> input)
    {
        var storeId = await GetCurrentStoreIdAsync();
        foreach (var item in input)
        {
            var sku = new AppointmentSKUs { StoreId = storeId };
            // The create DTO is used where Apply expects an AppointmentSKUsUpdateDto.
            item.Apply(sku);
            Db.AppointmentSKUs.Add(sku);
        }
        await Db.SaveChangesAsync();
    }

    public async Task<AppointmentSKUsDto> SelectAsync(Guid id) => (await GetInStoreAsync<AppointmentSKUs>(id)).ToDto();
}

public class AppointmentSKUsAppService(StoreDbContext db, IHttpContextAccessor h)
    : AppointmentAppService(db, h), IAppointmentSKUsAppService, ITransientDependency
{
    /// <summary>
    /// Returns the shop's name and its enabled items in one response.
    /// </summary>
    public async Task<AppShop> GetListAsync(Guid storeId)
    {
        var (name, skus) = await GetShopAsync(storeId);
        return new AppShop { StoreId = storeId, StoreName = name, Items = skus.Select(e => e.ToAppRow()).ToList() };
    }

    public Task<PagedResultDto<AppointmentSKUsListDtoSKU>> GetPageAsync(AppointmentSKUsPageRequestDto input) =>
        PageAsync(SKUs(input.StoreId, true), input, e => e.ToAppRow());

    /// <summary>
    /// SKUs(null, true) searches every shop but only enabled items, so a disabled item is not found
    /// here even by exact id.
    /// </summary>
    public async Task<AppointmentSKUsDto> SelectAsync(Guid id) => (await GetOrNotFoundAsync(SKUs(null, true), id)).ToDto();
}

public class AppointmentSKUsPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : AppointmentAppService(db, h), IAppointmentSKUsPublicAppService, ITransientDependency
{
    public async Task<PublicShop> GetListAsync(Guid storeId)
    {
        var (name, skus) = await GetShopAsync(storeId);
        return new PublicShop { StoreId = storeId, StoreName = name, Items = skus.Select(e => e.ToPublicRow()).ToList() };
    }

    public Task<PagedResultDto<PublicRow>> GetPageAsync(AppointmentSKUsPageRequestDto input) =>
        PageAsync(SKUs(input.StoreId, true), input, e => e.ToPublicRow());

    /// <summary>
    /// Uses the same lookup as the customer-app service: any shop, enabled items only.
    /// </summary>
    public async Task<AppointmentSKUsDto> SelectAsync(Guid id) => (await GetOrNotFoundAsync(SKUs(null, true), id)).ToDto();
}

public class AppointmentOrdersAppService(StoreDbContext db, IHttpContextAccessor h)
    : AppointmentAppService(db, h), IAppointmentOrdersAppService, ITransientDependency
{
    private IQueryable<AppointmentOrders> Own()
    {
        // The user id is read once into a local before the query is built.
        var userId = CurrentUserId;
        return Db.AppointmentOrders.Where(o => o.UserId == userId);
    }

    /// <summary>
    /// Books an enabled item for a future time at the item's price.
    /// </summary>
    public async Task<AppointmentOrdersCreateResponseDto> InsertAsync(AppointmentOrdersCreateDto input)
    {
        // The item is loaded without a shop filter; its own StoreId becomes the booking's shop.
        var sku = await GetOrNotFoundAsync(Db.AppointmentSKUs, input.AppointmentSKUId);
        if (!sku.IsEnabled)
        {
            throw new UserFriendlyException("该项目暂不可预约");
        }
        // The time must be strictly later than now, so a time equal to DateTime.Now is refused
        // too.
        if (input.AppointmentTime <= DateTime.Now)
        {
            throw new UserFriendlyException("预约时间须晚于当前时间");
        }
        // OrderNo is YY, then the 17-digit local time to the millisecond, then a random number
        // from 1000 to 9999 (Next's upper bound is exclusive): 23 characters in all. New bookings
        // start Pending.
        var order = new AppointmentOrders
        {
            StoreId = sku.StoreId, UserId = CurrentUserId, AppointmentSKUId = sku.Id,
            OrderNo = $"YY{DateTime.Now:yyyyMMddHHmmssfff}{Random.Shared.Next(1000, 10000)}", Amount = sku.Price,
            AppointmentTime = input.AppointmentTime, Status = AppointmentOrderStatus.Pending, Remark = input.Remark
        };
        Db.AppointmentOrders.Add(order);
        await Db.SaveChangesAsync();
        return new AppointmentOrdersCreateResponseDto { Id = order.Id, OrderNo = order.OrderNo };
    }

    /// <summary>
    /// Lists only the signed-in user's bookings, newest first.
    /// </summary>
    public Task<PagedResultDto<AppointmentOrdersPageResponseDto>> GetPageAsync(AppointmentOrdersPageRequestDto input) =>
        PageAsync(Own().OrderByDescending(o => o.CreationTime), input, o => o.ToPageDto());

    public async Task<AppointmentOrdersDto> SelectAsync(Guid id) => (await GetOrNotFoundAsync(Own(), id)).ToDto();

    public async Task CancelAsync(Guid id)
    {
        var order = await GetOrNotFoundAsync(Own(), id);
        // Only Pending or Confirmed bookings can be cancelled; any other status is refused with a
        // message.
        if (order.Status is not (AppointmentOrderStatus.Pending or AppointmentOrderStatus.Confirmed))
        {
            throw new UserFriendlyException("该预约不能取消");
        }
        order.Status = AppointmentOrderStatus.Cancelled;
        await Db.SaveChangesAsync();
    }
}

public class AppointmentOrdersStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : AppointmentAppService(db, h), IAppointmentOrdersStoreAppService, ITransientDependency
{
    public async Task<PagedResultDto<AppointmentOrdersPageResponseDto>> GetPageAsync(AppointmentOrdersPageRequestDto input)
    {
        // Lists every booking of the current shop, newest first.
        return await PageAsync((await InStoreAsync<AppointmentOrders>()).OrderByDescending(o => o.CreationTime), input, o => o.ToPageDto());
    }

    public async Task<AppointmentOrdersDto> SelectAsync(Guid id) => (await GetInStoreAsync<AppointmentOrders>(id)).ToDto();

    public async Task UpdateAsync(Guid id, AppointmentOrdersUpdateDto input)
    {
        // The DTO's fields are applied with no status check here.
        input.Apply(await GetInStoreAsync<AppointmentOrders>(id));
        await Db.SaveChangesAsync();
    }
}

public partial class StoreDbContext
{
    public DbSet<AppointmentAttributes> AppointmentAttributes { get; set; }

    public DbSet<AppointmentSKUs> AppointmentSKUs { get; set; }

    public DbSet<AppointmentOrders> AppointmentOrders { get; set; }
}

public static partial class StoreMapper
{
    public static partial AppointmentAttributesListDto ToDto(this AppointmentAttributes attribute);

    public static partial AppointmentSKUsDto ToDto(this AppointmentSKUs sku);

    public static partial AdminRow ToAdminRow(this AppointmentSKUs sku);

    public static partial PublicRow ToPublicRow(this AppointmentSKUs sku);

    public static partial AppointmentSKUsListDtoSKU ToAppRow(this AppointmentSKUs sku);

    public static partial StoreRow ToStoreRow(this AppointmentSKUs sku);

    public static partial void Apply(this AppointmentSKUsUpdateDto input, AppointmentSKUs sku);

    public static partial AppointmentOrdersDto ToDto(this AppointmentOrders order);

    public static partial AppointmentOrdersPageResponseDto ToPageDto(this AppointmentOrders order);

    public static partial void Apply(this AppointmentOrdersUpdateDto input, AppointmentOrders order);
}
