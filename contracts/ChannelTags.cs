/*
 * Public contract that pages channel tags, each with an Id, Name and Sort. The request adds no
 * filters to the inherited SkipCount and MaxResultCount.
 */
using QuaviNia.XTime.Store.Common.Public.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Common
{
    public interface IChannelTagsPublicAppService
    {
        Task<PagedResultDto<ChannelTagsPageDto>> GetPageAsync(ChannelTagsPageRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.Common.Public.Dtos
{
    public class ChannelTagsPageRequestDto : PagedResultRequestDto { }

    public class ChannelTagsPageDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Sort { get; set; }
    }
}
