/*
 * Public HTTP endpoints under api/store/public/personages that give two paged views from one
 * request type, a full page and a special-column page, each handed unchanged to the public
 * personage service.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Store.Person.Public.Dtos;

namespace QuaviNia.XTime.Store.Person
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/public/personages")]
    public class PersonagesPublicController : StoreController
    {
        private IPersonagesPublicAppService _personagesPublicAppService;

        public PersonagesPublicController(IPersonagesPublicAppService personagesPublicAppService)
        {
            _personagesPublicAppService = personagesPublicAppService;
        }

		/// <summary>
        /// 获取分面信息列表
        /// </summary>
        /// <param name="input">分页参数</param>
        [HttpGet]
        [Route("page")]
        public virtual async Task<PagedResultDto<PersonagesPageResponseDto>> GetPageAsync(PersonagesPageRequestDto input)
        {
            // A GET action, so the request's paging and filter values bind from the query string,
            // not a JSON body.
            return await _personagesPublicAppService.GetPageAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取专题栏目分面信息列表
        /// </summary>
        /// <param name="input">分页参数</param>
        [HttpGet]
        [Route("special-column-page")]
        public virtual async Task<PagedResultDto<PersonageSpecialColumnsPageResponseDto>> GetSpecialColumnPageAsync(PersonagesPageRequestDto input)
        {
            // Same query-bound request as the full page, but the service answers with the
            // special-column shape.
            return await _personagesPublicAppService.GetSpecialColumnPageAsync(input).ConfigureAwait(false);
        }
    }
}
