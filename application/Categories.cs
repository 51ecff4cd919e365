using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store
{
    public class Category : ContentEntity
    {
        public Guid? ParentId { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
    }

    public partial class StoreDbContext
    {
        public DbSet<Category> Categories { get; set; }
    }

    public static partial class StoreMapper
    {
        public static partial CategoriesPageDto ToDto(this Category e);

        public static partial void Apply(this CategoriesUpdateDto input, Category e);
    }
}

namespace QuaviNia.XTime.Store.Store.Public
{
    public class CategoriesPublicAppService(StoreDbContext db, IHttpContextAccessor h)
        : StoreAppService(db, h), ICategoriesPublicAppService, ITransientDependency
    {
        public Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input) =>
            PageAsync(Db.Categories.WhereIf(input.StoreId.HasValue, e => e.StoreId == input.StoreId).Sorted(), input, e => e.ToDto());
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public class CategoriesStoreAppService(StoreDbContext db, IHttpContextAccessor h)
        : ContentStoreAppService<Category>(db, h), ICategoriesStoreAppService, ITransientDependency
    {
        public async Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input) =>
            await PageAsync((await InStoreAsync()).Sorted(), input, e => e.ToDto());

        public async Task<CategoriesDto> GetAsync(Guid id) => (await GetInStoreAsync<Category>(id)).ToDto();

        public async Task<CategoriesCreateResponseDto> InsertAsync(CategoriesCreateDto input) =>
            new() { Id = await SaveAsync(null, input.Apply) };

        public async Task<CategoriesUpdateResponseDto> UpdateAsync(Guid id, CategoriesUpdateDto input) =>
            new() { Id = await SaveAsync(id, input.Apply) };
    }
}
