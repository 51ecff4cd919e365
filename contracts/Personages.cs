using QuaviNia.XTime.Store.Person.Public.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Person
{
    public interface IPersonagesPublicAppService
    {
        Task<PagedResultDto<PersonagesPageResponseDto>> GetPageAsync(PersonagesPageRequestDto input);
        Task<PagedResultDto<PersonageSpecialColumnsPageResponseDto>> GetSpecialColumnPageAsync(PersonagesPageRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Person.Public.Dtos
{
    public class PersonagesPageRequestDto : PagedResultRequestDto { }
    public class PersonagesPageResponseDto { }
    public class PersonageSpecialColumnsPageResponseDto { }
}
