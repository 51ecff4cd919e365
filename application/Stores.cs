/*
 * Holds the shop and membership entities and three services over shops. Shop staff read, create
 * and edit only their own shop, which is resolved on each call through the base class. Admins
 * create, edit and flag any shop by id. The public service lists and shows shops and counts views.
 * Both create paths add an approved member row for the owner in the same save, which is the first
 * place GetCurrentStoreIdAsync looks when it resolves a caller's shop.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.Admin;
using QuaviNia.XTime.Store.Store.Admin.Dtos;
using QuaviNia.XTime.Store.Store.Public;
using QuaviNia.XTime.Store.Store.Public.Dtos;
using QuaviNia.XTime.Store.Store.Store;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store.Store
{
    public class Stores : Entity
    {
        /// <summary>
        /// GetCurrentStoreIdAsync falls back to this owner when the user has no approved
        /// membership.
        /// </summary>
        public Guid OwnerId { get; set; }

        public string Name { get; set; }

        public string Logo { get; set; }

        public string Address { get; set; }

        public string Phone { get; set; }

        public string Introduction { get; set; }

        /// <summary>
        /// Only shops with this flag appear on the public special-column page.
        /// </summary>
        public bool IsHot { get; set; }

        /// <summary>
        /// Top shops sort ahead of the rest in both public lists.
        /// </summary>
        public bool IsTop { get; set; }

        /// <summary>
        /// Changed only through UpdateViewCountAsync, which adds to it in the database.
        /// </summary>
        public int ViewCount { get; set; }
    }

    public class StoreUsers : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public Guid UserId { get; set; }

        /// <summary>
        /// An Approved row gives a user their shop and stops them from applying again or creating a
        /// shop. A Rejected row is ignored when the user applies again.
        /// </summary>
        public StoreUserStatus Status { get; set; }

        public string Remark { get; set; }
    }
}

namespace QuaviNia.XTime.Store
{
    public partial class StoreDbContext
    {
        public DbSet<Store.Stores> Stores { get; set; }

        public DbSet<Store.StoreUsers> StoreUsers { get; set; }

        /// <summary>
        /// A null or empty name matches every shop; otherwise a shop matches when its Name contains
        /// the text.
        /// </summary>
        public IQueryable<Store.Stores> StoresNamed(string name) => Stores.Where(s => string.IsNullOrEmpty(name) || s.Name.Contains(name));
    }

    public static partial class StoreMapper
    {
        public static partial StoresDto ToDto(this Store.Stores store);

        public static partial void Apply(this StoresUpdateDto input, Store.Stores store);

        public static partial StoresPageDto ToPageDto(this Store.Stores store);

        public static partial StoresSpecialColumnsPageResponseDto ToSpecialDto(this Store.Stores store);
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public class StoresStoreAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), IStoresStoreAppService, ITransientDependency
    {
        public async Task<StoresDto> GetAsync()
        {
            var storeId = await GetCurrentStoreIdAsync();
            // A shop id from a membership with no matching shop row makes FirstAsync throw, rather
            // than return not found.
            return (await Db.Stores.FirstAsync(s => s.Id == storeId)).ToDto();
        }

        /// <summary>
        /// Creates the caller's first shop and makes the caller its approved member.
        /// </summary>
        public async Task<StoresCreateResponseDto> InsertAsync(StoresCreateDto input)
        {
            var userId = CurrentUserId;
            // Refused when the caller owns a shop or is an approved member of one, the two sources
            // GetCurrentStoreIdAsync reads. A pending application does not block.
            if (await Db.Stores.AnyAsync(s => s.OwnerId == userId) || await Db.StoreUsers.AnyAsync(u => u.UserId == userId && u.Status == StoreUserStatus.Approved))
            {
                throw new UserFriendlyException("您已经有店铺了");
            }
            var store = new Stores { OwnerId = userId };
            input.Apply(store);
            Db.Stores.Add(store);
            // store.Id is already set by Entity's initializer, so the member row can point at it
            // before anything is saved. Both rows go in one SaveChangesAsync.
            Db.StoreUsers.Add(new StoreUsers { StoreId = store.Id, UserId = userId, Status = StoreUserStatus.Approved });
            await Db.SaveChangesAsync();
            return new StoresCreateResponseDto { Id = store.Id };
        }

        public async Task<StoresUpdateResponseDto> UpdateAsync(StoresUpdateDto input)
        {
            var storeId = await GetCurrentStoreIdAsync();
            var store = await Db.Stores.FirstAsync(s => s.Id == storeId);
            input.Apply(store);
            await Db.SaveChangesAsync();
            return new StoresUpdateResponseDto { Id = store.Id };
        }
    }
}

namespace QuaviNia.XTime.Store.Store.Admin
{
    public class StoresAdminAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), IStoresAdminAppService, ITransientDependency
    {
        public async Task<StoresDto> GetAsync(Guid id) => (await GetOrNotFoundAsync(Db.Stores, id)).ToDto();

        public Task<PagedResultDto<StoresPageDto>> GetPageAsync(StoresPageRequestDto input)
        {
            var query = Db.StoresNamed(input.Name)
                .OrderByDescending(s => s.CreationTime);
            return PageAsync(query, input, s => s.ToPageDto());
        }

        /// <summary>
        /// Creates a shop for the named owner, who becomes its approved member.
        /// </summary>
        public async Task<StoresCreateResponseDto> InsertAsync(StoresCreateDto input)
        {
            // The owner comes from the request and must be given; the calling admin's identity is
            // not used.
            var store = new Stores { OwnerId = input.OwnerId ?? throw new UserFriendlyException("请指定店主") };
            input.Apply(store);
            Db.Stores.Add(store);
            Db.StoreUsers.Add(new StoreUsers { StoreId = store.Id, UserId = store.OwnerId, Status = StoreUserStatus.Approved });
            await Db.SaveChangesAsync();
            return new StoresCreateResponseDto { Id = store.Id };
        }

        public async Task<StoresUpdateResponseDto> UpdateAsync(Guid id, StoresUpdateDto input)
        {
            var store = await GetOrNotFoundAsync(Db.Stores, id);
            input.Apply(store);
            await Db.SaveChangesAsync();
            return new StoresUpdateResponseDto { Id = id };
        }

        public async Task UpdateIsHotAsync(Guid id, StoresIsHotUpdateDto input)
        {
            (await GetOrNotFoundAsync(Db.Stores, id)).IsHot = input.IsHot;
            await Db.SaveChangesAsync();
        }

        public async Task UpdateIsTopAsync(Guid id, StoresIsTopUpdateDto input)
        {
            (await GetOrNotFoundAsync(Db.Stores, id)).IsTop = input.IsTop;
            await Db.SaveChangesAsync();
        }
    }
}

namespace QuaviNia.XTime.Store.Store.Public
{
    public class StoresPublicAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), IStoresPublicAppService, ITransientDependency
    {
        /// <summary>
        /// Top shops first, then newest. For example, an older top shop is listed before a newer
        /// ordinary one.
        /// </summary>
        public Task<PagedResultDto<StoresPageDto>> GetPageAsync(StoresPageRequestDto input) =>
            PageAsync(Db.StoresNamed(input.Name)
                .OrderByDescending(s => s.IsTop).ThenByDescending(s => s.CreationTime), input, s => s.ToPageDto());

        /// <summary>
        /// Only hot shops, in the same order; the request's name filter is not applied here.
        /// </summary>
        public Task<PagedResultDto<StoresSpecialColumnsPageResponseDto>> GetSpecialColumnPageAsync(StoresPageRequestDto input) =>
            PageAsync(Db.Stores.Where(s => s.IsHot).OrderByDescending(s => s.IsTop).ThenByDescending(s => s.CreationTime), input, s => s.ToSpecialDto());

        public async Task<StoresDto> SelectAsync(Guid id) => (await GetOrNotFoundAsync(Db.Stores, id)).ToDto();

        public Task UpdateViewCountAsync(Guid id, int count)
        {
            // Adds count in a single UPDATE statement without loading the row, so concurrent calls
            // do not overwrite each other. An unknown id updates no row and raises no error.
            return Db.Stores.Where(s => s.Id == id).ExecuteUpdateAsync(s => s.SetProperty(x => x.ViewCount, x => x.ViewCount + count));
        }
    }
}
