/*
 * Public contract that pages personages and, with the same request type, their special columns.
 * The special-column row adds nothing to PersonagesPageResponseDto, so both calls return rows of
 * the same shape.
 */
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
    /// <summary>
    /// No filters beyond the inherited SkipCount and MaxResultCount.
    /// </summary>
    public class PersonagesPageRequestDto : PagedResultRequestDto { }

    public class PersonagesPageResponseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Avatar { get; set; }
        public string Title { get; set; }
        public string Introduction { get; set; }
        public bool IsHot { get; set; }
        public int Sort { get; set; }
    }

    public class PersonageSpecialColumnsPageResponseDto : PersonagesPageResponseDto { }
}
