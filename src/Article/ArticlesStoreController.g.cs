using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System;

using QuaviNia.XTime.CMS.Article.Admin.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.AspNetCore.Authorization;
using QuaviNia.XTime.CMS.Enum.Article;

namespace QuaviNia.XTime.Store.Article
{
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/store/store-articles")]
    [Authorize("Store.Store.StoreArticles")]
    public class ArticlesStoreController
    {
        private IArticlesStoreAppService _articlesStoreAppService;

        public ArticlesStoreController(IArticlesStoreAppService articlesStoreAppService)
        {
            _articlesStoreAppService = articlesStoreAppService;
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="id">ID</param>

        [HttpGet]
        [Route("{id}")]
        public async Task<ArticlesDto> SelectAsync(Guid id)
        {
            return await _articlesStoreAppService.SelectAsync(id).ConfigureAwait(false);
        }
        /// <summary>
        /// 根据ID删除
        /// </summary>
        /// <param name="id">ID</param>

        [HttpDelete]
        [Route("{id}")]
        [Authorize("Store.Store.StoreArticles.Delete")]
        public async Task DeleteAsync(Guid id)
        {
            await _articlesStoreAppService.DeleteAsync(id).ConfigureAwait(false);
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="id">ID</param>

        /// <param name="input">修改请求</param>

        [HttpPut]
        [Route("{id}")]
        [Authorize("Store.Store.StoreArticles.Update")]
        public async Task UpdateAsync(Guid id, ArticlesUpdateDto input)
        {
            await _articlesStoreAppService.UpdateAsync(id, input).ConfigureAwait(false);
        }
        /// <summary>
        /// 修改状态
        /// </summary>
        /// <param name="id">ID</param>

        /// <param name="status">状态</param>

        [HttpPut]
        [Route("status/{id}")]
        [Authorize("Store.Store.StoreArticles.Update")]
        public virtual async Task UpdateStatusAsync(Guid id, ArticleStatus status)
        {
            await _articlesStoreAppService.UpdateStatusAsync(id,status).ConfigureAwait(false);
        }
        /// <summary>
        /// 修改置顶状态
        /// </summary>
        /// <param name="id">ID</param>

        /// <param name="isTop">置顶状态</param>

        [HttpPut]
        [Route("top/{id}")]
        [Authorize("Store.Store.StoreArticles.Update")]
        public virtual async Task UpdateTopAsync(Guid id, bool isTop)
        {
            await _articlesStoreAppService.UpdateTopAsync(id, isTop).ConfigureAwait(false);
        }
        /// <summary>
        /// 修改热文状态
        /// </summary>
        /// <param name="id">ID</param>

        /// <param name="isHot">热文状态</param>

        [HttpPut]
        [Route("hot/{id}")]
        [Authorize("Store.Store.StoreArticles.Update")]
        public virtual async Task UpdateHotAsync(Guid id, bool isHot)
        {
            await _articlesStoreAppService.UpdateHotAsync(id, isHot).ConfigureAwait(false);
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="input">新增请求</param>

        [HttpPost]
        [Authorize("Store.Store.StoreArticles.Create")]
        public async Task<ArticlesCreateResponseDto> CreateAsync(ArticlesCreateDto input)
        {
            return await _articlesStoreAppService.CreateAsync(input).ConfigureAwait(false);
        }
        /// <summary>
        /// 获取分页
        /// </summary>
        /// <param name="input">分页请求</param>

        [HttpGet]
        [Route("page")]
        public async Task<PagedResultDto<QuaviNia.XTime.CMS.Article.Admin.Dtos.ArticlesPageDto>> GetPageAsync(QuaviNia.XTime.CMS.Article.Admin.Dtos.ArticlesPageRequestDto input)
        {
            return await _articlesStoreAppService.GetPageAsync(input).ConfigureAwait(false);
        }
    }
}
