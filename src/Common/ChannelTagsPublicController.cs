/*
 * Public HTTP endpoint under api/store/public/channel-tags that hands a page request to the
 * channel-tag application service and returns its paged result unchanged.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using QuaviNia.XTime.Store.Common.Public.Dtos;

namespace QuaviNia.XTime.Store.Common
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/public/channel-tags")]
    public class ChannelTagsPublicController : StoreController
    {
        private readonly IChannelTagsPublicAppService _channelTagPublicAppService;


        public ChannelTagsPublicController(IChannelTagsPublicAppService channelTagPublicAppService)
        {
            _channelTagPublicAppService = channelTagPublicAppService;
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="input">分页参数</param>
        [HttpGet]
        [Route("page")]
        public async Task<PagedResultDto<ChannelTagsPageDto>> GetPageAsync(ChannelTagsPageRequestDto input)
        {
            // As a GET action its request binds from the query string (SkipCount, MaxResultCount
            // and filters), since body binding applies only to POST, PUT and PATCH.
            return await _channelTagPublicAppService.GetPageAsync(input).ConfigureAwait(false);
        }
    }
}
