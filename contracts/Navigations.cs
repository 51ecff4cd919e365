using QuaviNia.XTime.Store.Application.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Application
{
    public interface INavigationsPublicAppService
    {
        Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input);
    }

    public interface INavigationsStoreAppService
    {
        Task<NavigationsDto> GetAsync(Guid id);
        Task<PagedResultDto<NavigationsPageResponseDto>> GetPageAsync(NavigationsPageRequestDto input);
        Task<NavigationsCreateResponseDto> InsertAsync(NavigationsCreateDto input);
        Task<NavigationsUpdateResponseDto> UpdateAsync(Guid id, NavigationsUpdateDto input);
        Task DeleteAsync(Guid id);
        Task UpdateParentIdAsync(Guid id, NavigationsUpdateParentIdRequestDto input);
    }

    public class NavigationsPageRequestDto : PagedResultRequestDto { }
    public class NavigationsPageResponseDto { }
}

namespace QuaviNia.XTime.Store.Application.Store.Dtos
{
    public class NavigationsDto { }
    public class NavigationsCreateDto { }
    public class NavigationsCreateResponseDto { }
    public class NavigationsUpdateDto { }
    public class NavigationsUpdateResponseDto { }
    public class NavigationsUpdateParentIdRequestDto { }
}
