/*
 * Serves anonymous advert paging under the public route by passing the request to the public
 * advert application service and returning its page as is.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Advert;
using QuaviNia.XTime.Store.Advert.Public.Dtos;

namespace QuaviNia.XTime.Store.Advert
{
    /// <summary>
    /// No Authorize attribute, so advert paging is anonymous.
    /// </summary>
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/public/store-adverts")]
    public class AdvertsPublicController
    {
        /// <summary>
        /// Injected through the constructor and used by the single action.
        /// </summary>
        private IAdvertsPublicAppService _advertsPublicAppService;

        public AdvertsPublicController(IAdvertsPublicAppService advertsPublicAppService)
        {
            _advertsPublicAppService = advertsPublicAppService;
        }

        /// <summary>
        /// 分页查询广告列表
        /// </summary>
        [HttpGet]
        [Route("page")]
        public async Task<PagedResultDto<AdvertsPageResponseDto>> GetPageAsync(AdvertsPageRequestDto input)
        {
            // The response item type is AdvertsPageResponseDto, not the AdvertsPageDto that the
            // store advert controller returns, so public callers get a separate shape.
            return await _advertsPublicAppService.GetPageAsync(input);
        }
    }
}
