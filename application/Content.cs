/*
 * Serves per-shop content (categories, navigations, staff entries) and shared lists (personages,
 * channel tags, client entries), both for public reading and for staff editing. Public services
 * filter by a StoreId taken from the request and order rows through Sorted. Staff services derive
 * from ContentStoreAppService, whose SaveAsync and DeleteAsync go through the base StoreAppService
 * helpers and save each change at once. Navigation writes run CheckParentAsync before SaveAsync,
 * so a bad parent throws before anything changes.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Application;
using QuaviNia.XTime.Store.Application.Store.Dtos;
using QuaviNia.XTime.Store.Common;
using QuaviNia.XTime.Store.Common.Public.Dtos;
using QuaviNia.XTime.Store.Person;
using QuaviNia.XTime.Store.Person.Public.Dtos;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.Public;
using QuaviNia.XTime.Store.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using QuaviNia.XTime.Store.User;
using QuaviNia.XTime.Store.User.Public;
using QuaviNia.XTime.Store.User.Store;
using QuaviNia.XTime.Store.User.Store.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store;

/// <summary>
/// Lets Sorted order any entity by its Sort value; ContentEntity, Personage, ChannelTag and
/// ApplicationClient implement it.
/// </summary>
public interface ISorted
{
    int Sort { get; }
}

/// <summary>
/// Content a shop's staff edit and the public read by StoreId.
/// </summary>
public abstract class ContentEntity : Entity, IStoreEntity, ISorted
{
    /// <summary>
    /// SaveAsync sets it from GetCurrentStoreIdAsync when it creates a row, and OfStore filters
    /// public reads on it.
    /// </summary>
    public Guid StoreId { get; set; }
    /// <summary>
    /// Lower values come first in Sorted.
    /// </summary>
    public int Sort { get; set; }
}

public static partial class SortedExtensions
{
    /// <summary>
    /// Sort ascending, and among rows of equal Sort the newest CreationTime first; e.g. rows with
    /// Sort 1, 0, 0 come back as the two 0 rows, newer one first, then the 1 row.
    /// </summary>
    public static IQueryable<T> Sorted<T>(this IQueryable<T> query) where T : Entity, ISorted =>
        query.OrderBy(e => e.Sort).ThenByDescending(e => e.CreationTime);

    /// <summary>
    /// One shop's rows, or every shop's when no StoreId is given.
    /// </summary>
    public static IQueryable<T> OfStore<T>(this IQueryable<T> query, Guid? storeId) where T : ContentEntity =>
        query.WhereIf(storeId.HasValue, e => e.StoreId == storeId);
}

/// <summary>
/// Staff reads and writes of one kind of content within the caller's shop.
/// </summary>
public abstract class ContentStoreAppService<T>(StoreDbContext db, IHttpContextAccessor h) : StoreAppService(db, h)
    where T : ContentEntity, new()
{
    /// <summary>
    /// Applies the change to the shop's row of that id, or to a new row of the shop when id is null.
    /// </summary>
    protected async Task<Guid> SaveAsync(Guid? id, Action<T> apply)
    {
        // With an id, the existing row comes from GetInStoreAsync; without one, a new T is tracked
        // with StoreId already set, so apply never has to set the shop. Db.Add only tracks the
        // row; nothing is written until the save below.
        var e = id.HasValue ? await GetInStoreAsync<T>(id.Value) : Db.Add(new T { StoreId = await GetCurrentStoreIdAsync() }).Entity;
        // apply runs on the tracked row, so on an existing row change tracking picks up its edits,
        // and on a new row they go into the insert.
        apply(e);
        await Db.SaveChangesAsync();
        // Read after the save, so both create and update calls answer with the row's Id.
        return e.Id;
    }

    /// <summary>
    /// Loads the row through GetInStoreAsync before removing it, so deletes use the same lookup as
    /// edits.
    /// </summary>
    public async Task DeleteAsync(Guid id)
    {
        Db.Remove(await GetInStoreAsync<T>(id));
        await Db.SaveChangesAsync();
    }
}

/// <summary>
/// Categories carry only a parent link, name and icon; no parent check runs on their writes.
/// </summary>
public class Category : ContentEntity
{
    public Guid? ParentId { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
}

/// <summary>
/// CheckParentAsync checks ParentId on insert and in UpdateParentIdAsync.
/// </summary>
public class Navigation : ContentEntity
{
    public Guid? ParentId { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
    public string Url { get; set; }
}

public class StaffInfo : ContentEntity
{
    public string Name { get; set; }
    public string Avatar { get; set; }
    public string Title { get; set; }
    public string Introduction { get; set; }
    public string Phone { get; set; }
}

/// <summary>
/// Personages, channel tags and client application entries: rows other modules write.
/// </summary>
public class Personage : Entity, ISorted
{
    public string Name { get; set; }
    public string Avatar { get; set; }
    public string Title { get; set; }
    public string Introduction { get; set; }
    /// <summary>
    /// GetSpecialColumnPageAsync lists only rows with IsHot set.
    /// </summary>
    public bool IsHot { get; set; }
    public int Sort { get; set; }
}

public class ChannelTag : Entity, ISorted
{
    public string Name { get; set; }
    public int Sort { get; set; }
}

public class ApplicationClient : Entity, ISorted
{
    /// <summary>
    /// GetListAsync matches on this value, not on Id.
    /// </summary>
    public Guid ApplicationClientId { get; set; }
    public string Name { get; set; }
    public string Url { get; set; }
    public int Sort { get; set; }
}

public partial class StoreDbContext
{
    /// <summary>
    /// Each set backs one service below; Personages, ChannelTags and ApplicationClients have no
    /// StoreId, so their reads cover every row.
    /// </summary>
    public DbSet<Category> Categories { get; set; }
    public DbSet<Navigation> Navigations { get; set; }
    public DbSet<StaffInfo> StaffInfos { get; set; }
    public DbSet<Personage> Personages { get; set; }
    public DbSet<ChannelTag> ChannelTags { get; set; }
    public DbSet<ApplicationClient> ApplicationClients { get; set; }
}

public static partial class StoreMapper
{
    public static partial CategoriesPageDto ToDto(this Category e);
    public static partial void Apply(this CategoriesUpdateDto input, Category e);
    public static partial NavigationsPageResponseDto ToDto(this Navigation e);
    public static partial void Apply(this NavigationsUpdateDto input, Navigation e);
    public static partial void Apply(this NavigationsCreateDto input, Navigation e);
    public static partial StaffInfosPageDto ToDto(this StaffInfo e);
    public static partial void Apply(this StaffInfosUpdateDto input, StaffInfo e);
    public static partial PersonagesPageResponseDto ToDto(this Personage e);
    /// <summary>
    /// A second mapping of Personage, used only for the hot-personage list.
    /// </summary>
    public static partial PersonageSpecialColumnsPageResponseDto ToSpecialColumnDto(this Personage e);
    public static partial ChannelTagsPageDto ToDto(this ChannelTag e);
    public static partial ApplicationClientsPageResponseDto ToDto(this ApplicationClient e);
}

public class CategoriesPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), ICategoriesPublicAppService, ITransientDependency
{
    /// <summary>
    /// StoreId comes from the request, and OfStore adds its filter only when StoreId has a value,
    /// so a request with no StoreId pages the categories of every shop.
    /// </summary>
    public Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input) =>
        PageAsync(Db.Categories.OfStore(input.StoreId).Sorted(), input, e => e.ToDto());
}

public class CategoriesStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : ContentStoreAppService<Category>(db, h), ICategoriesStoreAppService, ITransientDependency
{
    /// <summary>
    /// Unlike the public page, rows come from InStoreAsync rather than from a StoreId in the
    /// request.
    /// </summary>
    public async Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input) =>
        await PageAsync((await InStoreAsync<Category>()).Sorted(), input, e => e.ToDto());

    public async Task<CategoriesDto> GetAsync(Guid id) => (await GetInStoreAsync<Category>(id)).ToDto();

    /// <summary>
    /// Passing null makes SaveAsync create the row; the input's Apply then copies its fields onto
    /// it.
    /// </summary>
    public async Task<CategoriesCreateResponseDto> InsertAsync(CategoriesCreateDto input) =>
        new() { Id = await SaveAsync(null, input.Apply) };

    /// <summary>
    /// Passing the id makes SaveAsync change that existing row; the response carries the same id.
    /// </summary>
    public async Task<CategoriesUpdateResponseDto> UpdateAsync(Guid id, CategoriesUpdateDto input) =>
        new() { Id = await SaveAsync(id, input.Apply) };
}

public class NavigationsPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), INavigationsPublicAppService, ITransientDependency
{
    /// <summary>
    /// Same StoreId rule as the category page: with no StoreId, every shop's navigations are paged.
    /// </summary>
    public Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input) =>
        PageAsync(Db.Navigations.OfStore(input.StoreId).Sorted(), input, e => e.ToDto());
}

public class NavigationsStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : ContentStoreAppService<Navigation>(db, h), INavigationsStoreAppService, ITransientDependency
{
    public async Task<NavigationsDto> GetAsync(Guid id) => (await GetInStoreAsync<Navigation>(id)).ToDto();

    public async Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input) =>
        await PageAsync((await InStoreAsync<Navigation>()).Sorted(), input, e => e.ToDto());

    public async Task<NavigationsCreateResponseDto> InsertAsync(NavigationsCreateDto input)
    {
        // With id null the self-parent test can never match, so only the parent lookup applies; it
        // runs before SaveAsync, so a failing check creates nothing.
        await CheckParentAsync(null, input.ParentId);
        return new() { Id = await SaveAsync(null, input.Apply) };
    }

    /// <summary>
    /// No parent check runs here; UpdateParentIdAsync is the method that checks before changing
    /// ParentId.
    /// </summary>
    public async Task<NavigationsUpdateResponseDto> UpdateAsync(Guid id, NavigationsUpdateDto input) =>
        new() { Id = await SaveAsync(id, input.Apply) };

    public async Task UpdateParentIdAsync(Guid id, NavigationsUpdateParentIdRequestDto input)
    {
        // The check runs first, so a parent equal to id, or one the lookup rejects, leaves the row
        // unchanged.
        await CheckParentAsync(id, input.ParentId);
        // Only ParentId is written; a null ParentId in the request clears it, since
        // CheckParentAsync returns early for null.
        await SaveAsync(id, e => e.ParentId = input.ParentId);
    }

    /// <summary>
    /// A parent is another navigation of the caller's shop.
    /// </summary>
    private async Task CheckParentAsync(Guid? id, Guid? parentId)
    {
        // A null parent needs no check.
        if (parentId == null)
        {
            return;
        }
        // Guid? values compare equal only when both hold the same Guid; on insert id is null and
        // parentId is set here, so this never matches there.
        if (parentId == id)
        {
            // Rejects a navigation made its own parent.
            throw new UserFriendlyException("上级导航不能是自己");
        }
        // The loaded row is discarded; only the lookup through GetInStoreAsync matters here.
        await GetInStoreAsync<Navigation>(parentId.Value);
    }
}

public class StaffInfosPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), IStaffInfosPublicAppService, ITransientDependency
{
    /// <summary>
    /// Looks the id up across all StaffInfos with no StoreId filter, unlike the page below.
    /// </summary>
    public async Task<StaffInfosDto> GetAsync(Guid id) => (await GetOrNotFoundAsync(Db.StaffInfos, id)).ToDto();

    public Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input) =>
        PageAsync(Db.StaffInfos.OfStore(input.StoreId).Sorted(), input, e => e.ToDto());
}

public class StaffInfosStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : ContentStoreAppService<StaffInfo>(db, h), IStaffInfosStoreAppService, ITransientDependency
{
    public async Task<StaffInfosDto> GetAsync(Guid id) => (await GetInStoreAsync<StaffInfo>(id)).ToDto();

    public async Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input) =>
        await PageAsync((await InStoreAsync<StaffInfo>()).Sorted(), input, e => e.ToDto());

    public async Task<StaffInfosCreateResponseDto> InsertAsync(StaffInfosCreateDto input) =>
        new() { Id = await SaveAsync(null, input.Apply) };

    public async Task<StaffInfosUpdateResponseDto> UpdateAsync(Guid id, StaffInfosUpdateDto input) =>
        new() { Id = await SaveAsync(id, input.Apply) };
}

public class PersonagesPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), IPersonagesPublicAppService, ITransientDependency
{
    /// <summary>
    /// Personages have no StoreId, so the page covers every row in Sorted order.
    /// </summary>
    public Task<PagedResultDto<PersonagesPageResponseDto>> GetPageAsync(PersonagesPageRequestDto input) =>
        PageAsync(Db.Personages.Sorted(), input, e => e.ToDto());

    /// <summary>
    /// Same ordering as the full page, limited to IsHot rows and mapped with ToSpecialColumnDto.
    /// </summary>
    public Task<PagedResultDto<PersonageSpecialColumnsPageResponseDto>> GetSpecialColumnPageAsync(PersonagesPageRequestDto input) =>
        PageAsync(Db.Personages.Where(e => e.IsHot).Sorted(), input, e => e.ToSpecialColumnDto());
}

public class ChannelTagsPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), IChannelTagsPublicAppService, ITransientDependency
{
    /// <summary>
    /// Channel tags are shared too: every row, Sorted.
    /// </summary>
    public Task<PagedResultDto<ChannelTagsPageDto>> GetPageAsync(ChannelTagsPageRequestDto input) =>
        PageAsync(Db.ChannelTags.Sorted(), input, e => e.ToDto());
}

public class ApplicationClientsStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), IApplicationClientsStoreAppService, ITransientDependency
{
    /// <summary>
    /// Returns the whole list, not a page, and an unknown ApplicationClientId gives an empty list.
    /// Rows are fetched with ToListAsync first and mapped in memory afterward.
    /// </summary>
    public async Task<List<ApplicationClientsPageResponseDto>> GetListAsync(Guid applicationClientId) =>
        (await Db.ApplicationClients.Where(e => e.ApplicationClientId == applicationClientId).Sorted().ToListAsync())
        .Select(e => e.ToDto()).ToList();
}
