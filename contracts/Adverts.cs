using QuaviNia.XTime.Store.Advert.Public.Dtos;
using QuaviNia.XTime.Store.Advert.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Advert
{
    public interface IAdvertSpacesStoreAppService
    {
        Task<PagedResultDto<AdvertSpacesPageDto>> GetPageAsync(AdvertSpacesPageRequestDto input);
    }

    public interface IAdvertsPublicAppService
    {
        Task<PagedResultDto<AdvertsPageResponseDto>> GetPageAsync(AdvertsPageRequestDto input);
    }

    public interface IAdvertsStoreAppService
    {
        Task<AdvertsDto> SelectAsync(Guid id);
        Task DeleteAsync(Guid id);
        Task<AdvertsUpdateResponseDto> UpdateAsync(Guid id, AdvertsUpdateDto input);
        Task<AdvertsCreateResponseDto> CreateAsync(AdvertsCreateDto input);
        Task<PagedResultDto<AdvertsPageDto>> GetPageAsync(AdvertsPageRequestDto input);
    }

    public class AdvertsPageRequestDto : PagedResultRequestDto { }
}

namespace QuaviNia.XTime.Store.Advert.Public.Dtos
{
    public class AdvertsPageResponseDto { }
}

namespace QuaviNia.XTime.Store.Advert.Store.Dtos
{
    public class AdvertSpacesPageRequestDto : PagedResultRequestDto { }
    public class AdvertSpacesPageDto { }
    public class AdvertsDto { }
    public class AdvertsPageDto { }
    public class AdvertsCreateDto { }
    public class AdvertsCreateResponseDto { }
    public class AdvertsUpdateDto { }
    public class AdvertsUpdateResponseDto { }
}
