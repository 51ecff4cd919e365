using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Store;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Security.Claims;

namespace QuaviNia.XTime.Store;

public abstract class Entity
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public DateTime CreationTime { get; set; } = DateTime.Now;
}

/// <summary>
/// A row that belongs to one shop.
/// </summary>
public interface IStoreEntity
{
    Guid Id { get; }

    Guid StoreId { get; }
}

/// <summary>
/// The module's one mapper; each area adds its mappings in its own part of this class.
/// </summary>
[Mapper]
public static partial class StoreMapper
{
}

/// <summary>
/// Base of the module's services: the database, the signed-in user and the caller's shop.
/// </summary>
public abstract class StoreAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
{
    protected StoreDbContext Db { get; } = db;

    protected Guid? CurrentUserIdOrNull =>
        Guid.TryParse(httpContextAccessor.HttpContext?.User.FindFirst(AbpClaimTypes.UserId)?.Value, out var id) ? id : null;

    protected Guid CurrentUserId => CurrentUserIdOrNull ?? throw new UserFriendlyException("请先登录");

    /// <summary>
    /// The shop where the caller is an approved member, or else the one the caller owns.
    /// </summary>
    protected async Task<Guid> GetCurrentStoreIdAsync()
    {
        var userId = CurrentUserId;
        var storeId = await Db.StoreUsers.Where(u => u.UserId == userId && u.Status == StoreUserStatus.Approved)
            .Select(u => (Guid?)u.StoreId).FirstOrDefaultAsync()
            ?? await Db.Stores.Where(s => s.OwnerId == userId).Select(s => (Guid?)s.Id).FirstOrDefaultAsync();
        return storeId ?? throw new UserFriendlyException("您还没有店铺");
    }

    /// <summary>
    /// The rows of the caller's shop.
    /// </summary>
    protected async Task<IQueryable<T>> InStoreAsync<T>() where T : class, IStoreEntity
    {
        var storeId = await GetCurrentStoreIdAsync();
        return Db.Set<T>().Where(e => e.StoreId == storeId);
    }

    /// <summary>
    /// A row of the caller's shop; another shop's row is not found.
    /// </summary>
    protected async Task<T> GetInStoreAsync<T>(Guid id) where T : class, IStoreEntity
    {
        return await (await InStoreAsync<T>()).FirstOrDefaultAsync(e => e.Id == id)
               ?? throw new EntityNotFoundException(typeof(T), id);
    }

    protected static async Task<T> GetOrNotFoundAsync<T>(IQueryable<T> query, Guid id) where T : Entity
    {
        return await query.FirstOrDefaultAsync(e => e.Id == id) ?? throw new EntityNotFoundException(typeof(T), id);
    }

    /// <summary>
    /// One page of an ordered query.
    /// </summary>
    protected static async Task<PagedResultDto<TDto>> PageAsync<T, TDto>(IQueryable<T> query, PagedResultRequestDto input, Func<T, TDto> map)
    {
        var count = await query.LongCountAsync();
        var items = await query.Skip(input.SkipCount).Take(input.MaxResultCount).ToListAsync();
        return new PagedResultDto<TDto>(count, items.Select(map).ToList());
    }
}
