using QuaviNia.XTime.Store.Store.Admin.Dtos;
using QuaviNia.XTime.Store.Store.App.Dtos;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    public interface IStoreUsersAppService
    {
        Task<StoreInviteCodeInfo> SelectBeJoinStoreInfoAsync(string code);
        Task<StoreUsersJoinStoreApplyResponseDto> CreateJoinStoreApplyAsync(StoreUsersJoinStoreApplyRequestDto input);
    }

    public class StoreUsersDto { }
    public class StoreUsersPageRequestDto : PagedResultRequestDto { }
    public class StoreUsersPageResponseDto { }
    public class StoreUsersUpdateDto { }
    public class StoreUsersUpdateResponseDto { }
    public class StoreInviteCodeCreateResponseDto { }
}

namespace QuaviNia.XTime.Store.Store.App.Dtos
{
    public class StoreInviteCodeInfo { }
    public class StoreUsersJoinStoreApplyRequestDto { }
    public class StoreUsersJoinStoreApplyResponseDto { }
}

namespace QuaviNia.XTime.Store.Store.Admin
{
    public interface IStoreUsersAdminAppService
    {
        Task<StoreUsersDto> GetCurrentUserAsync();
        Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCodeAsync(Guid storeId);
        Task<PagedResultDto<StoreUsersPageResponseDto>> GetPageAsync(StoreUsersPageRequestDto input);
        Task<StoreUsersUpdateResponseDto> ReviewAsync(Guid id, StoreUsersUpdateDto input);
        Task<StoreUsersDto> GetAsync(Guid id, StoreUsersRequest input);
    }
}

namespace QuaviNia.XTime.Store.Store.Admin.Dtos
{
    public class StoreUsersRequest { }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface IStoreUsersStoreAppService
    {
        Task<StoreUsersCurrentDto> GetCurrentUserAsync(Guid channelId);
        Task<PagedResultDto<StoreUsersPageResponseDto>> GetPageAsync(StoreUsersPageRequestDto input);
        Task<StoreUsersDto> GetAsync(Guid id);
        Task<StoreUsersUpdateResponseDto> UpdateAsync(Guid id, StoreUsersUpdateDto input);
        Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCode();
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    public class StoreUsersCurrentDto { }
}
