using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    public class CategoriesPageRequestDto : PagedResultRequestDto { }
    public class CategoriesPageDto { }
}

namespace QuaviNia.XTime.Store.Store.Public
{
    public interface ICategoriesPublicAppService
    {
        Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface ICategoriesStoreAppService
    {
        Task<PagedResultDto<CategoriesPageDto>> GetPageAsync(CategoriesPageRequestDto input);
        Task<CategoriesDto> GetAsync(Guid id);
        Task<CategoriesCreateResponseDto> InsertAsync(CategoriesCreateDto input);
        Task<CategoriesUpdateResponseDto> UpdateAsync(Guid id, CategoriesUpdateDto input);
        Task DeleteAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    public class CategoriesDto { }
    public class CategoriesCreateDto { }
    public class CategoriesCreateResponseDto { }
    public class CategoriesUpdateDto { }
    public class CategoriesUpdateResponseDto { }
}
