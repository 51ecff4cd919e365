using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.User;
using QuaviNia.XTime.Store.User.Store.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store
{
    public class StaffInfo : ContentEntity
    {
        public string Name { get; set; }
        public string Avatar { get; set; }
        public string Title { get; set; }
        public string Introduction { get; set; }
        public string Phone { get; set; }
    }

    public partial class StoreDbContext
    {
        public DbSet<StaffInfo> StaffInfos { get; set; }
    }

    public static partial class StoreMapper
    {
        public static partial StaffInfosPageDto ToDto(this StaffInfo e);

        public static partial void Apply(this StaffInfosUpdateDto input, StaffInfo e);
    }
}

namespace QuaviNia.XTime.Store.User.Public
{
    public class StaffInfosPublicAppService(StoreDbContext db, IHttpContextAccessor h)
        : StoreAppService(db, h), IStaffInfosPublicAppService, ITransientDependency
    {
        public async Task<StaffInfosDto> GetAsync(Guid id) => (await GetOrNotFoundAsync(Db.StaffInfos, id)).ToDto();

        public Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input) =>
            PageAsync(Db.StaffInfos.WhereIf(input.StoreId.HasValue, e => e.StoreId == input.StoreId).Sorted(), input, e => e.ToDto());
    }
}

namespace QuaviNia.XTime.Store.User.Store
{
    public class StaffInfosStoreAppService(StoreDbContext db, IHttpContextAccessor h)
        : ContentStoreAppService<StaffInfo>(db, h), IStaffInfosStoreAppService, ITransientDependency
    {
        public async Task<StaffInfosDto> GetAsync(Guid id) => (await GetInStoreAsync<StaffInfo>(id)).ToDto();

        public async Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input) =>
            await PageAsync((await InStoreAsync()).Sorted(), input, e => e.ToDto());

        public async Task<StaffInfosCreateResponseDto> InsertAsync(StaffInfosCreateDto input) =>
            new() { Id = await SaveAsync(null, input.Apply) };

        public async Task<StaffInfosUpdateResponseDto> UpdateAsync(Guid id, StaffInfosUpdateDto input) =>
            new() { Id = await SaveAsync(id, input.Apply) };
    }
}
