using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Application.Store.Dtos;
using QuaviNia.XTime.Store.Common.Public.Dtos;
using QuaviNia.XTime.Store.Person.Public.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store
{
    public interface ISorted
    {
        int Sort { get; }
    }

    /// <summary>
    /// Content a shop's staff edit and the public read by StoreId.
    /// </summary>
    public abstract class ContentEntity : Entity, IStoreEntity, ISorted
    {
        public Guid StoreId { get; set; }

        public int Sort { get; set; }
    }

    /// <summary>
    /// Personages, channel tags and client application entries are written by other modules; this one reads them.
    /// </summary>
    public class Personage : Entity, ISorted
    {
        public string Name { get; set; }
        public string Avatar { get; set; }
        public string Title { get; set; }
        public string Introduction { get; set; }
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
        public Guid ApplicationClientId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public int Sort { get; set; }
    }

    public partial class StoreDbContext
    {
        public DbSet<Personage> Personages { get; set; }

        public DbSet<ChannelTag> ChannelTags { get; set; }

        public DbSet<ApplicationClient> ApplicationClients { get; set; }
    }

    public static partial class SortedExtensions
    {
        public static IQueryable<T> Sorted<T>(this IQueryable<T> query) where T : Entity, ISorted =>
            query.OrderBy(e => e.Sort).ThenByDescending(e => e.CreationTime);
    }

    public static partial class StoreMapper
    {
        public static partial PersonagesPageResponseDto ToDto(this Personage e);
        public static partial PersonageSpecialColumnsPageResponseDto ToSpecialColumnDto(this Personage e);
        public static partial ChannelTagsPageDto ToDto(this ChannelTag e);
        public static partial ApplicationClientsPageResponseDto ToDto(this ApplicationClient e);
    }

    /// <summary>
    /// Staff reads and writes of one kind of content within the caller's shop.
    /// </summary>
    public abstract class ContentStoreAppService<T>(StoreDbContext db, IHttpContextAccessor h) : StoreAppService(db, h)
        where T : ContentEntity, new()
    {
        protected async Task<IQueryable<T>> InStoreAsync()
        {
            var storeId = await GetCurrentStoreIdAsync();
            return Db.Set<T>().Where(e => e.StoreId == storeId);
        }

        /// <summary>
        /// Applies the change to the shop's row of that id, or to a new row of the shop when id is null.
        /// </summary>
        protected async Task<Guid> SaveAsync(Guid? id, Action<T> apply)
        {
            var e = id.HasValue ? await GetInStoreAsync<T>(id.Value) : Db.Add(new T { StoreId = await GetCurrentStoreIdAsync() }).Entity;
            apply(e);
            await Db.SaveChangesAsync();
            return e.Id;
        }

        public async Task DeleteAsync(Guid id)
        {
            Db.Remove(await GetInStoreAsync<T>(id));
            await Db.SaveChangesAsync();
        }
    }
}

namespace QuaviNia.XTime.Store.Person
{
    public class PersonagesPublicAppService(StoreDbContext db, IHttpContextAccessor h)
        : StoreAppService(db, h), IPersonagesPublicAppService, ITransientDependency
    {
        public Task<PagedResultDto<PersonagesPageResponseDto>> GetPageAsync(PersonagesPageRequestDto input) =>
            PageAsync(Db.Personages.Sorted(), input, e => e.ToDto());

        public Task<PagedResultDto<PersonageSpecialColumnsPageResponseDto>> GetSpecialColumnPageAsync(PersonagesPageRequestDto input) =>
            PageAsync(Db.Personages.Where(e => e.IsHot).Sorted(), input, e => e.ToSpecialColumnDto());
    }
}

namespace QuaviNia.XTime.Store.Common
{
    public class ChannelTagsPublicAppService(StoreDbContext db, IHttpContextAccessor h)
        : StoreAppService(db, h), IChannelTagsPublicAppService, ITransientDependency
    {
        public Task<PagedResultDto<ChannelTagsPageDto>> GetPageAsync(ChannelTagsPageRequestDto input) =>
            PageAsync(Db.ChannelTags.Sorted(), input, e => e.ToDto());
    }
}

namespace QuaviNia.XTime.Store.Application
{
    public class ApplicationClientsStoreAppService(StoreDbContext db, IHttpContextAccessor h)
        : StoreAppService(db, h), IApplicationClientsStoreAppService, ITransientDependency
    {
        public async Task<List<ApplicationClientsPageResponseDto>> GetListAsync(Guid applicationClientId) =>
            (await Db.ApplicationClients.Where(e => e.ApplicationClientId == applicationClientId).Sorted().ToListAsync())
            .Select(e => e.ToDto()).ToList();
    }
}
