/*
 * Declares advert contracts. Shops page advert spaces and manage their own adverts, and the public
 * pages adverts by optional shop and space. The DTOs form one chain on AdvertsUpdateDto: the
 * create input has the same shape, AdvertsDto adds the id, and the page and public response types
 * add nothing more. A field added to the update DTO therefore shows up in all of them.
 */
using System.ComponentModel.DataAnnotations;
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

    public class AdvertsPageRequestDto : PagedResultRequestDto
    {
        public Guid? StoreId { get; set; }
        public Guid? AdvertSpaceId { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Advert.Public.Dtos
{
    public class AdvertsPageResponseDto : AdvertsDto { }
}

namespace QuaviNia.XTime.Store.Advert.Store.Dtos
{
    public class AdvertSpacesPageRequestDto : PagedResultRequestDto { }

    public class AdvertSpacesPageDto
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class AdvertsDto : AdvertsUpdateDto
    {
        public Guid Id { get; set; }
    }

    public class AdvertsPageDto : AdvertsDto { }

    public class AdvertsCreateDto : AdvertsUpdateDto { }

    public class AdvertsCreateResponseDto
    {
        public Guid Id { get; set; }
    }

    public class AdvertsUpdateDto
    {
        public Guid AdvertSpaceId { get; set; }
        /// <summary>
        /// Title is required and at most 100 characters, and Image is required. Url carries no
        /// validation attribute.
        /// </summary>
        [Required, StringLength(100)]
        public string Title { get; set; }
        [Required]
        public string Image { get; set; }
        public string Url { get; set; }
        public int Sort { get; set; }
        public bool IsEnabled { get; set; }
    }

    public class AdvertsUpdateResponseDto : AdvertsCreateResponseDto { }
}
