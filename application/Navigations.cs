using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Application.Store.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store
{
    public class Navigation : ContentEntity
    {
        public Guid? ParentId { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Url { get; set; }
    }

    public partial class StoreDbContext
    {
        public DbSet<Navigation> Navigations { get; set; }
    }

    public static partial class StoreMapper
    {
        public static partial Application.NavigationsPageResponseDto ToDto(this Navigation e);

        public static partial void Apply(this NavigationsUpdateDto input, Navigation e);

        public static partial void Apply(this NavigationsCreateDto input, Navigation e);
    }
}

namespace QuaviNia.XTime.Store.Application
{
    public class NavigationsPublicAppService(StoreDbContext db, IHttpContextAccessor h)
        : StoreAppService(db, h), INavigationsPublicAppService, ITransientDependency
    {
        public Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input) =>
            PageAsync(Db.Navigations.WhereIf(input.StoreId.HasValue, e => e.StoreId == input.StoreId).Sorted(), input, e => e.ToDto());
    }

    public class NavigationsStoreAppService(StoreDbContext db, IHttpContextAccessor h)
        : ContentStoreAppService<Navigation>(db, h), INavigationsStoreAppService, ITransientDependency
    {
        public async Task<NavigationsDto> GetAsync(Guid id) => (await GetInStoreAsync<Navigation>(id)).ToDto();

        public async Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input) =>
            await PageAsync((await InStoreAsync()).Sorted(), input, e => e.ToDto());

        public async Task<NavigationsCreateResponseDto> InsertAsync(NavigationsCreateDto input)
        {
            await CheckParentAsync(null, input.ParentId);
            return new() { Id = await SaveAsync(null, input.Apply) };
        }

        public async Task<NavigationsUpdateResponseDto> UpdateAsync(Guid id, NavigationsUpdateDto input) =>
            new() { Id = await SaveAsync(id, input.Apply) };

        public async Task UpdateParentIdAsync(Guid id, NavigationsUpdateParentIdRequestDto input)
        {
            await CheckParentAsync(id, input.ParentId);
            await SaveAsync(id, e => e.ParentId = input.ParentId);
        }

        /// <summary>
        /// A parent is another navigation of the caller's shop.
        /// </summary>
        private async Task CheckParentAsync(Guid? id, Guid? parentId)
        {
            if (parentId == null)
            {
                return;
            }
            if (parentId == id)
            {
                throw new UserFriendlyException("上级导航不能是自己");
            }
            await GetInStoreAsync<Navigation>(parentId.Value);
        }
    }
}
