/*
 * Declares one query that lists the entries under an application client id, each with its name,
 * URL and sort value. The whole list comes back at once rather than in pages.
 */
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
    public class ApplicationClientsPageResponseDto
    {
        public Guid Id { get; set; }
        public Guid ApplicationClientId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public int Sort { get; set; }
    }
}
