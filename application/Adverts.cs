/*
 * Manages advert spaces and per-shop adverts. It offers a paged list of spaces, a public paged
 * list of a shop's enabled adverts, and create, read, update and paging for the current shop's own
 * adverts. Writes go through the inherited SaveAsync only after the target advert space has been
 * looked up.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Advert;
using QuaviNia.XTime.Store.Advert.Public.Dtos;
using QuaviNia.XTime.Store.Advert.Store.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store;

/// <summary>
/// A place for adverts; the rows are written by another module.
/// </summary>
public class AdvertSpace : Entity
{
    public string Code { get; set; }
    public string Name { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}

public class StoreAdvert : ContentEntity
{
    public Guid AdvertSpaceId { get; set; }
    public string Title { get; set; }
    public string Image { get; set; }
    public string Url { get; set; }
    public bool IsEnabled { get; set; }
}

public partial class StoreDbContext
{
    public DbSet<AdvertSpace> AdvertSpaces { get; set; }

    public DbSet<StoreAdvert> StoreAdverts { get; set; }
}

public static partial class StoreMapper
{
    public static partial AdvertSpacesPageDto ToDto(this AdvertSpace e);
    public static partial AdvertsPageDto ToDto(this StoreAdvert e);
    public static partial AdvertsPageResponseDto ToPublicDto(this StoreAdvert e);
    public static partial void Apply(this AdvertsUpdateDto input, StoreAdvert e);
}

public class AdvertSpacesStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), IAdvertSpacesStoreAppService, ITransientDependency
{
    /// <summary>
    /// Spaces are listed across all shops, ordered by Code.
    /// </summary>
    public Task<PagedResultDto<AdvertSpacesPageDto>> GetPageAsync(AdvertSpacesPageRequestDto input) =>
        PageAsync(Db.AdvertSpaces.OrderBy(e => e.Code), input, e => e.ToDto());
}

public class AdvertsPublicAppService(StoreDbContext db, IHttpContextAccessor h)
    : StoreAppService(db, h), IAdvertsPublicAppService, ITransientDependency
{
    /// <summary>
    /// Only enabled adverts of the requested shop are listed; the space filter is added only when
    /// AdvertSpaceId has a value.
    /// </summary>
    public Task<PagedResultDto<AdvertsPageResponseDto>> GetPageAsync(AdvertsPageRequestDto input) =>
        PageAsync(Db.StoreAdverts.Where(e => e.IsEnabled).OfStore(input.StoreId)
            .WhereIf(input.AdvertSpaceId.HasValue, e => e.AdvertSpaceId == input.AdvertSpaceId).Sorted(), input, e => e.ToPublicDto());
}

public class AdvertsStoreAppService(StoreDbContext db, IHttpContextAccessor h)
    : ContentStoreAppService<StoreAdvert>(db, h), IAdvertsStoreAppService, ITransientDependency
{
    public async Task<AdvertsDto> SelectAsync(Guid id) => (await GetInStoreAsync<StoreAdvert>(id)).ToDto();

    public async Task<AdvertsUpdateResponseDto> UpdateAsync(Guid id, AdvertsUpdateDto input) => new() { Id = await SaveAsync(id, input) };

    /// <summary>
    /// The create DTO is passed where an AdvertsUpdateDto is expected, so creation gets the same
    /// space check and Apply as an update, with a null id.
    /// </summary>
    public async Task<AdvertsCreateResponseDto> CreateAsync(AdvertsCreateDto input) => new() { Id = await SaveAsync(null, input) };

    public async Task<PagedResultDto<AdvertsPageDto>> GetPageAsync(AdvertsPageRequestDto input) =>
        await PageAsync((await InStoreAsync<StoreAdvert>()).Sorted(), input, e => e.ToDto());

    /// <summary>
    /// An advert goes only into an advert space that exists.
    /// </summary>
    private async Task<Guid> SaveAsync(Guid? id, AdvertsUpdateDto input)
    {
        // The looked-up space is discarded; the call is there for its check, and it runs before
        // the advert is touched.
        await GetOrNotFoundAsync(Db.AdvertSpaces, input.AdvertSpaceId);
        // This resolves to the inherited SaveAsync that takes an Apply delegate, not to this
        // overload, because input.Apply is a method group.
        return await SaveAsync(id, input.Apply);
    }
}
