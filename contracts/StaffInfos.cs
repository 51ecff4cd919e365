using QuaviNia.XTime.Store.User.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.User
{
    public class StaffInfosDto { }
    public class StaffInfosPageRequestDto : PagedResultRequestDto { }
    public class StaffInfosPageDto { }
}

namespace QuaviNia.XTime.Store.User.Public
{
    public interface IStaffInfosPublicAppService
    {
        Task<StaffInfosDto> GetAsync(Guid id);
        Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.User.Store
{
    public interface IStaffInfosStoreAppService
    {
        Task<StaffInfosDto> GetAsync(Guid id);
        Task<PagedResultDto<StaffInfosPageDto>> GetPageAsync(StaffInfosPageRequestDto input);
        Task<StaffInfosCreateResponseDto> InsertAsync(StaffInfosCreateDto input);
        Task<StaffInfosUpdateResponseDto> UpdateAsync(Guid id, StaffInfosUpdateDto input);
        Task DeleteAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.User.Store.Dtos
{
    public class StaffInfosCreateDto { }
    public class StaffInfosCreateResponseDto { }
    public class StaffInfosUpdateDto { }
    public class StaffInfosUpdateResponseDto { }
}
