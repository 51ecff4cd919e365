using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.Store;
using Volo.Abp;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store.Store
{
    public class Stores : Entity
    {
        public Guid OwnerId { get; set; }

        public string Name { get; set; }

        public string Logo { get; set; }

        public string Address { get; set; }

        public string Phone { get; set; }

        public string Introduction { get; set; }
    }

    public class StoreUsers : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public Guid UserId { get; set; }

        public StoreUserStatus Status { get; set; }
    }
}

namespace QuaviNia.XTime.Store
{
    public partial class StoreDbContext
    {
        public DbSet<Store.Stores> Stores { get; set; }

        public DbSet<Store.StoreUsers> StoreUsers { get; set; }
    }

    public static partial class StoreMapper
    {
        public static partial StoresDto ToDto(this Store.Stores store);

        public static partial void Apply(this StoresUpdateDto input, Store.Stores store);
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
            return (await Db.Stores.FirstAsync(s => s.Id == storeId)).ToDto();
        }

        /// <summary>
        /// Creates the caller's first shop and makes the caller its approved member.
        /// </summary>
        public async Task<StoresCreateResponseDto> InsertAsync(StoresCreateDto input)
        {
            var userId = CurrentUserId;
            if (await Db.Stores.AnyAsync(s => s.OwnerId == userId) || await Db.StoreUsers.AnyAsync(u => u.UserId == userId && u.Status == StoreUserStatus.Approved))
            {
                throw new UserFriendlyException("您已经有店铺了");
            }
            var store = new Stores { OwnerId = userId };
            input.Apply(store);
            Db.Stores.Add(store);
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
