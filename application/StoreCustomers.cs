/*
 * Gives a shop's staff paged, single-row and update access to the customer rows of their own shop,
 * and lets them make customer invite codes. Each call first resolves the caller's shop through the
 * base class, so rows of other shops are filtered out or reported as not found. Row-to-DTO copies
 * come from the generated StoreMapper methods declared here.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Store
{
    public static partial class StoreMapper
    {
        public static partial StoreCustomersPageResponseDto ToPageDto(this StoreCustomers customer);

        public static partial void Apply(this StoreCustomersUpdateDto input, StoreCustomers customer);
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public class StoreCustomersStoreAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), IStoreCustomersStoreAppService, ITransientDependency
    {
        public async Task<PagedResultDto<StoreCustomersPageResponseDto>> GetPageAsync(StoreCustomersPageRequestDto input)
        {
            // Newest customers come first. The ordering has to be applied before PageAsync, which
            // only counts, skips and takes.
            var query = (await InStoreAsync<StoreCustomers>()).OrderByDescending(c => c.CreationTime);
            return await PageAsync(query, input, c => c.ToPageDto());
        }

        public async Task<StoreCustomersDto> GetAsync(StoreCustomersRequestDto input) => (await GetInStoreAsync<StoreCustomers>(input.Id)).ToDto();

        public async Task<StoreCustomersUpdateResponseDto> UpdateAsync(Guid userId, StoreCustomersUpdateDto input)
        {
            var storeId = await GetCurrentStoreIdAsync();
            // Looks the customer up by user id rather than row id. The StoreId condition makes
            // another shop's customer surface as not found, and that error carries the user id.
            var customer = await Db.StoreCustomers.FirstOrDefaultAsync(c => c.UserId == userId && c.StoreId == storeId)
                           ?? throw new EntityNotFoundException(typeof(StoreCustomers), userId);
            input.Apply(customer);
            await Db.SaveChangesAsync();
            return new StoreCustomersUpdateResponseDto { Id = customer.Id };
        }

        public async Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCodeAsync(Guid channelId)
        {
            // Passing a channel makes CreateInviteCodeAsync mark the new code as a customer code.
            return await Db.CreateInviteCodeAsync(await GetCurrentStoreIdAsync(), channelId);
        }
    }
}
