using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store
{
    public class StoreCustomersDto { }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface IStoreCustomersStoreAppService
    {
        Task<PagedResultDto<StoreCustomersPageResponseDto>> GetPageAsync(StoreCustomersPageRequestDto input);
        Task<StoreCustomersDto> GetAsync(StoreCustomersRequestDto input);
        Task<StoreCustomersUpdateResponseDto> UpdateAsync(Guid userId, StoreCustomersUpdateDto input);
        Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCodeAsync(Guid channelId);
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    public class StoreCustomersPageRequestDto : PagedResultRequestDto { }
    public class StoreCustomersPageResponseDto { }
    public class StoreCustomersRequestDto { }
    public class StoreCustomersUpdateDto { }
    public class StoreCustomersUpdateResponseDto { }
}
