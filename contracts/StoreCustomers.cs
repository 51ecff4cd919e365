/*
 * Store-side contract for a store's customers. It pages them, reads one by the Id in a request
 * object, updates one, and creates an invite code for a channel. StoreCustomersDto is the shared
 * read shape, and the page row adds nothing to it.
 */
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store
{
    public class StoreCustomersDto
    {
        public Guid Id { get; set; }

        public Guid UserId { get; set; }

        public Guid StoreId { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public string Avatar { get; set; }

        public string OpenId { get; set; }

        public string Inviter { get; set; }

        public string Remark { get; set; }

        public DateTime CreationTime { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface IStoreCustomersStoreAppService
    {
        Task<PagedResultDto<StoreCustomersPageResponseDto>> GetPageAsync(StoreCustomersPageRequestDto input);
        Task<StoreCustomersDto> GetAsync(StoreCustomersRequestDto input);
        /// <summary>
        /// Here the customer is addressed by userId, while GetAsync reads by the Id in
        /// StoreCustomersRequestDto.
        /// </summary>
        Task<StoreCustomersUpdateResponseDto> UpdateAsync(Guid userId, StoreCustomersUpdateDto input);
        Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCodeAsync(Guid channelId);
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    public class StoreCustomersPageRequestDto : PagedResultRequestDto { }

    public class StoreCustomersPageResponseDto : StoreCustomersDto { }

    public class StoreCustomersRequestDto
    {
        public Guid Id { get; set; }
    }

    /// <summary>
    /// Only name, phone and remark can be edited; OpenId, Inviter and the ids are not part of the
    /// update request.
    /// </summary>
    public class StoreCustomersUpdateDto
    {
        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public string Remark { get; set; }
    }

    public class StoreCustomersUpdateResponseDto
    {
        public Guid Id { get; set; }
    }
}
