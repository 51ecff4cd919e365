// Stand-in for Volo.Abp.Application.Dtos (Volo.Abp.Ddd.Application.Contracts is not served here).
namespace Volo.Abp.Application.Dtos;

public class PagedResultDto<T>
{
    public long TotalCount { get; set; }

    public IReadOnlyList<T> Items { get; set; } = [];

    public PagedResultDto() { }

    public PagedResultDto(long totalCount, IReadOnlyList<T> items)
    {
        TotalCount = totalCount;
        Items = items;
    }
}

/// <summary>
/// Lacks ABP's range checks on skip and page size.
/// </summary>
public class PagedResultRequestDto
{
    public int SkipCount { get; set; }

    public int MaxResultCount { get; set; } = 10;
}
