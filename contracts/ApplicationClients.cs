using QuaviNia.XTime.Store.Application.Store.Dtos;

namespace QuaviNia.XTime.Store.Application
{
    public interface IApplicationClientsStoreAppService
    {
        Task<List<ApplicationClientsPageResponseDto>> GetListAsync(Guid applicationClientId);
    }
}

namespace QuaviNia.XTime.Store.Application.Store.Dtos
{
    public class ApplicationClientsPageResponseDto { }
}
