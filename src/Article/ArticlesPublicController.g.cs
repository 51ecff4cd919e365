using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System;

using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Article
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/public/store-articles")]
    public class ArticlesPublicController
    {
        private IArticlesPublicAppService _articlesPublicAppService;

        public ArticlesPublicController(IArticlesPublicAppService articlesPublicAppService)
        {
            _articlesPublicAppService = articlesPublicAppService;
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="id">ID</param>

        [HttpGet]
        [Route("{id}")]
        public async Task<ArticlesDto> SelectAsync(Guid id)
        {
            return await _articlesPublicAppService.SelectAsync(id).ConfigureAwait(false);
        }
        /// <summary>
        /// 获取分页
        /// </summary>
        /// <param name="input">分页请求</param>

        [HttpGet]
        [Route("page")]
        public async Task<PagedResultDto<QuaviNia.XTime.Store.Article.Public.Dtos.ArticlesPageDto>> GetPageAsync(QuaviNia.XTime.Store.Article.Public.Dtos.ArticlesPageRequestDto input)
        {
            return await _articlesPublicAppService.GetPageAsync(input).ConfigureAwait(false);
        }
    }
}
