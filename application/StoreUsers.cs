/*
 * Manages invite codes and shop membership. Codes are generated and stored in StoreInviteCodes. A
 * user redeems a member code to create a membership application, and the shared ReviewAsync then
 * approves or rejects it. An admin can review any shop's applications; shop staff can review only
 * their own shop's. Approval also grants the Identity role store. One service resolves codes to
 * shops and takes applications, the admin service works across all shops, and the store service
 * scopes every lookup to the caller's shop through the base class.
 */
using System.Security.Cryptography;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.Admin.Dtos;
using QuaviNia.XTime.Store.Store.App.Dtos;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using IdentityUser = Volo.Abp.Identity.IdentityUser;

namespace QuaviNia.XTime.Store.Store
{
    /// <summary>
    /// An invite code: member codes let users apply to join the shop; customer codes carry a channel.
    /// </summary>
    [Index(nameof(Code), IsUnique = true)]
    public class StoreInviteCodes : Entity, IStoreEntity
    {
        /// <summary>
        /// Eight characters from the generator's alphabet, unique across all shops because of the
        /// index on the class.
        /// </summary>
        public string Code { get; set; }

        public Guid StoreId { get; set; }

        /// <summary>
        /// Set only for customer codes; member codes are created without a channel and keep null
        /// here.
        /// </summary>
        public Guid? ChannelId { get; set; }

        /// <summary>
        /// Fixed when the code is created: true exactly when a channel was given.
        /// CreateJoinStoreApplyAsync accepts only codes where this is false.
        /// </summary>
        public bool IsCustomer { get; set; }
    }

    public static class StoreUsersExtensions
    {
        /// <summary>
        /// Draws a code and retries while that code already exists. It then saves the code at once
        /// and returns only the code text.
        /// </summary>
        public static async Task<StoreInviteCodeCreateResponseDto> CreateInviteCodeAsync(this StoreDbContext db, Guid storeId, Guid? channelId = null)
        {
            string code;
            do
            {
                // The alphabet has 32 symbols, with no I, O, 0 or 1. Eight symbols give 32^8,
                // about 1.1 trillion codes, so a repeat draw is unlikely until a great many codes
                // exist.
                code = RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 8);
            } while (await db.StoreInviteCodes.AnyAsync(c => c.Code == code));
            // A null channel yields a member code; any channel yields a customer code.
            db.StoreInviteCodes.Add(new StoreInviteCodes { Code = code, StoreId = storeId, ChannelId = channelId, IsCustomer = channelId != null });
            await db.SaveChangesAsync();
            return new StoreInviteCodeCreateResponseDto { Code = code };
        }

        /// <summary>
        /// Sets Approved or Rejected; approval gives the member's user the role store.
        /// </summary>
        public static async Task<StoreUsersUpdateResponseDto> ReviewAsync(this UserManager<IdentityUser> userManager, StoreDbContext db,
            StoreUsers member, StoreUsersUpdateDto input)
        {
            // Pending is refused before any field changes, so a review can only approve or reject.
            if (input.Status == StoreUserStatus.Pending)
            {
                throw new UserFriendlyException("审核结果只能是通过或拒绝");
            }
            // Rejecting a member who was approved earlier sets Rejected here, and this method
            // removes no role.
            member.Status = input.Status;
            member.Remark = input.Remark;
            if (input.Status == StoreUserStatus.Approved)
            {
                // A user already in the role gets a failed result, and nothing changes.
                await userManager.AddToRoleAsync(await userManager.FindByIdAsync(member.UserId.ToString()), "store");
            }
            await db.SaveChangesAsync();
            return new StoreUsersUpdateResponseDto { Id = member.Id };
        }

        /// <summary>
        /// A null StoreId or a null Status means no condition on that column. For example, StoreId
        /// set and Status null lists every member of that shop in every status. The newest-first
        /// ordering is applied here so callers can page the result directly.
        /// </summary>
        public static IQueryable<StoreUsers> Filter(this IQueryable<StoreUsers> query, StoreUsersPageRequestDto input) =>
            query.Where(u => (input.StoreId == null || u.StoreId == input.StoreId) && (input.Status == null || u.Status == input.Status))
                .OrderByDescending(u => u.CreationTime);
    }

    public class StoreUsersAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), IStoreUsersAppService, ITransientDependency
    {
        /// <summary>
        /// Resolves any code, member or customer, to its shop's display fields and channel. An
        /// unknown code, or a code whose shop row is gone (the inner join drops it), gives the
        /// invalid-code error.
        /// </summary>
        public async Task<StoreInviteCodeInfo> SelectBeJoinStoreInfoAsync(string code)
        {
            return await Db.StoreInviteCodes.Where(c => c.Code == code)
                       .Join(Db.Stores, c => c.StoreId, s => s.Id, (c, s) => new StoreInviteCodeInfo
                       {
                           StoreId = s.Id, ChannelId = c.ChannelId, Name = s.Name, Logo = s.Logo
                       }).FirstOrDefaultAsync()
                   ?? throw new UserFriendlyException("邀请码无效");
        }

        /// <summary>
        /// A Pending member row for the shop of a member code; refused while one is pending or approved.
        /// </summary>
        public async Task<StoreUsersJoinStoreApplyResponseDto> CreateJoinStoreApplyAsync(StoreUsersJoinStoreApplyRequestDto input)
        {
            var userId = CurrentUserId;
            // Only member codes count here; a customer code is reported as invalid, just like an
            // unknown one.
            var storeId = await Db.StoreInviteCodes.Where(c => c.Code == input.Code && !c.IsCustomer)
                .Select(c => (Guid?)c.StoreId).FirstOrDefaultAsync() ?? throw new UserFriendlyException("邀请码无效");
            // A Rejected row does not block, so a rejected user may apply again. Each new
            // application adds another row.
            if (await Db.StoreUsers.AnyAsync(u => u.UserId == userId && u.StoreId == storeId && u.Status != StoreUserStatus.Rejected))
            {
                throw new UserFriendlyException("您已申请或已加入该店铺");
            }
            // Status is not set here, so the row takes the enum's default value. The caller's
            // remark is stored for the reviewer.
            var member = new StoreUsers { StoreId = storeId, UserId = userId, Remark = input.Remark };
            Db.StoreUsers.Add(member);
            await Db.SaveChangesAsync();
            return new StoreUsersJoinStoreApplyResponseDto { Id = member.Id };
        }
    }
}

namespace QuaviNia.XTime.Store
{
    public partial class StoreDbContext
    {
        public DbSet<StoreInviteCodes> StoreInviteCodes { get; set; }
    }

    public static partial class StoreMapper
    {
        public static partial StoreUsersDto ToDto(this StoreUsers member);

        public static partial StoreUsersPageResponseDto ToPageDto(this StoreUsers member);

        public static partial StoreUsersCurrentDto ToCurrentDto(this StoreUsers member);
    }
}

namespace QuaviNia.XTime.Store.Store.Admin
{
    /// <summary>
    /// Admin operations over every shop: none of these lookups is filtered to the caller's shop.
    /// </summary>
    public class StoreUsersAdminAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor, UserManager<IdentityUser> userManager)
        : StoreAppService(db, httpContextAccessor), IStoreUsersAdminAppService, ITransientDependency
    {
        public async Task<StoreUsersDto> GetCurrentUserAsync()
        {
            var userId = CurrentUserId;
            // A user may have rows in several shops, or several rows in one shop after applying
            // again. The newest row is returned, whatever its status.
            var member = await Db.StoreUsers.OrderByDescending(u => u.CreationTime).FirstOrDefaultAsync(u => u.UserId == userId);
            return member?.ToDto() ?? throw new EntityNotFoundException(typeof(StoreUsers), userId);
        }

        public async Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCodeAsync(Guid storeId)
        {
            // Checks that the shop exists before making the code. No channel is passed, so the
            // result is a member code.
            await GetOrNotFoundAsync(Db.Stores, storeId);
            return await Db.CreateInviteCodeAsync(storeId);
        }

        /// <summary>
        /// The request's filters decide the scope; with no StoreId this pages the members of all
        /// shops.
        /// </summary>
        public Task<PagedResultDto<StoreUsersPageResponseDto>> GetPageAsync(StoreUsersPageRequestDto input) =>
            PageAsync(Db.StoreUsers.Filter(input), input, u => u.ToPageDto());

        /// <summary>
        /// Takes any member row by id, whatever its shop, and applies the same review rules as the
        /// store path.
        /// </summary>
        public async Task<StoreUsersUpdateResponseDto> ReviewAsync(Guid id, StoreUsersUpdateDto input) =>
            await userManager.ReviewAsync(Db, await GetOrNotFoundAsync(Db.StoreUsers, id), input);

        public async Task<StoreUsersDto> GetAsync(Guid id, StoreUsersRequest input) => (await GetOrNotFoundAsync(Db.StoreUsers, id)).ToDto();
    }
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public class StoreUsersStoreAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor, UserManager<IdentityUser> userManager)
        : StoreAppService(db, httpContextAccessor), IStoreUsersStoreAppService, ITransientDependency
    {
        /// <summary>
        /// The caller's member row in their shop, with the channel asked.
        /// </summary>
        public async Task<StoreUsersCurrentDto> GetCurrentUserAsync(Guid channelId)
        {
            // The shop is resolved first, then the caller's own row is looked up in it. A shop
            // owner with no member row in that shop gets not found.
            var storeId = await GetCurrentStoreIdAsync();
            var userId = CurrentUserId;
            var member = await Db.StoreUsers.FirstOrDefaultAsync(u => u.UserId == userId && u.StoreId == storeId)
                         ?? throw new EntityNotFoundException(typeof(StoreUsers), userId);
            var dto = member.ToCurrentDto();
            // The channel is not stored on the member row; it is echoed back from the request.
            dto.ChannelId = channelId;
            return dto;
        }

        public async Task<PagedResultDto<StoreUsersPageResponseDto>> GetPageAsync(StoreUsersPageRequestDto input)
        {
            // Overwrites any StoreId the caller sent, so the list can only show the caller's shop;
            // the Status filter still applies.
            input.StoreId = await GetCurrentStoreIdAsync();
            return await PageAsync(Db.StoreUsers.Filter(input), input, u => u.ToPageDto());
        }

        public async Task<StoreUsersDto> GetAsync(Guid id) => (await GetInStoreAsync<StoreUsers>(id)).ToDto();

        /// <summary>
        /// Same review rules as the admin path, but the row must belong to the caller's shop or it
        /// is not found.
        /// </summary>
        public async Task<StoreUsersUpdateResponseDto> UpdateAsync(Guid id, StoreUsersUpdateDto input) =>
            await userManager.ReviewAsync(Db, await GetInStoreAsync<StoreUsers>(id), input);

        /// <summary>
        /// No channel is passed, so this always makes a member code.
        /// </summary>
        public async Task<StoreInviteCodeCreateResponseDto> CreateStoreInviteCode() => await Db.CreateInviteCodeAsync(await GetCurrentStoreIdAsync());
    }
}
