/*
 * Declares the contracts for store membership records and invite codes, split by caller. The
 * app-side service turns an invite code into its store (id, optional channel, name and logo) and
 * files a join application from a code and a remark, answering with the new record's id. The admin
 * and store-side services page records by store and status, read one, and change its status and
 * remark. Both can issue an invite code: the admin one for a named store, the store-side one with
 * no id.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Store.Store.Admin.Dtos;
using QuaviNia.XTime.Store.Store.App.Dtos;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    public interface IStoreUsersAppService
    {
        Task<StoreInviteCodeInfo> SelectBeJoinStoreInfoAsync(string code);
        Task<StoreUsersJoinStoreApplyResponseDto> CreateJoinStoreApplyAsync(StoreUsersJoinStoreApplyRequestDto input);
    }

    public class StoreUsersDto
    {
        public Guid Id { get; set; }

        public Guid StoreId { get; set; }

        public Guid UserId { get; set; }

        public StoreUserStatus Status { get; set; }

        public string Remark { get; set; }

        public DateTime CreationTime { get; set; }
    }

    /// <summary>
    /// Both filters are nullable, so either may be left out; SkipCount and MaxResultCount come from
    /// the paging base class.
    /// </summary>
    public class StoreUsersPageRequestDto : PagedResultRequestDto
    {
        public Guid? StoreId { get; set; }

        public StoreUserStatus? Status { get; set; }
    }

    public class StoreUsersPageResponseDto : StoreUsersDto { }

    /// <summary>
    /// Only status and remark are carried, so a review or update cannot move a record to another
    /// store or user.
    /// </summary>
    public class StoreUsersUpdateDto
    {
        public StoreUserStatus Status { get; set; }

        public string Remark { get; set; }
    }

    public class StoreUsersUpdateResponseDto
    {
        public Guid Id { get; set; }
    }

    public class StoreInviteCodeCreateResponseDto
    {
        public string Code { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.App.Dtos
{
    public class StoreInviteCodeInfo
    {
        public Guid StoreId { get; set; }

        public Guid? ChannelId { get; set; }

        public string Name { get; set; }

        public string Logo { get; set; }
    }

    public class StoreUsersJoinStoreApplyRequestDto
    {
        /// <summary>
        /// Required fails a null, empty or whitespace-only code when the request model is
        /// validated, before any join application is filed.
        /// </summary>
        [Required]
        public string Code { get; set; }

        public string Remark { get; set; }
    }

    public class StoreUsersJoinStoreApplyResponseDto
    {
        public Guid Id { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Admin
{
    public interface IStoreUsersAdminAppService
    {
        Task<StoreUsersDto> GetCurrentUserAsync();
        Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCodeAsync(Guid storeId);
        Task<PagedResultDto<StoreUsersPageResponseDto>> GetPageAsync(StoreUsersPageRequestDto input);
        Task<StoreUsersUpdateResponseDto> ReviewAsync(Guid id, StoreUsersUpdateDto input);
        Task<StoreUsersDto> GetAsync(Guid id, StoreUsersRequest input);
    }
}

namespace QuaviNia.XTime.Store.Store.Admin.Dtos
{
    public class StoreUsersRequest { }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface IStoreUsersStoreAppService
    {
        Task<StoreUsersCurrentDto> GetCurrentUserAsync(Guid channelId);
        Task<PagedResultDto<StoreUsersPageResponseDto>> GetPageAsync(StoreUsersPageRequestDto input);
        Task<StoreUsersDto> GetAsync(Guid id);
        Task<StoreUsersUpdateResponseDto> UpdateAsync(Guid id, StoreUsersUpdateDto input);
        Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCode();
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    /// <summary>
    /// Adds ChannelId to the membership record; the store-side GetCurrentUserAsync returns this
    /// shape for the channelId it is given.
    /// </summary>
    public class StoreUsersCurrentDto : StoreUsersDto
    {
        public Guid ChannelId { get; set; }
    }
}
