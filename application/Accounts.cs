/*
 * Handles customer and shop-manager accounts: ASP.NET Core Identity users, plus StoreCustomers
 * rows that link a user to a shop. Every registration path goes through CreateWithRoleAsync, so
 * the user exists with its role before any customer row is written. WeChat sign-in turns a login
 * code into an openid, then either reuses the user already tied to that openid or creates one. It
 * also adds a customer row for any shop the openid has not used yet. The current customer is read
 * back as the earliest such row of the signed-in user.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.Store.Grants;
using QuaviNia.XTime.Store.User.App;
using QuaviNia.XTime.Store.User.App.Dtos;
using QuaviNia.XTime.Store.User.Store;
using QuaviNia.XTime.Store.User.Store.Dtos;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using WeChat.MiniProgram;
using IdentityUser = Volo.Abp.Identity.IdentityUser;

namespace QuaviNia.XTime.Store
{
    /// <summary>
    /// A customer of a shop: one row per user and shop.
    /// </summary>
    public class StoreCustomers : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public Guid UserId { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public string Avatar { get; set; }

        public string OpenId { get; set; }

        public string Inviter { get; set; }

        public Guid? ApplicationClientId { get; set; }

        public string Remark { get; set; }
    }

    public partial class StoreDbContext
    {
        public DbSet<StoreCustomers> StoreCustomers { get; set; }
    }

    public static partial class StoreMapper
    {
        public static partial StoreCustomersDto ToDto(this StoreCustomers customer);
    }

    public static class UserManagerExtensions
    {
        /// <summary>
        /// Creates the user with the role; Identity's refusal (e.g. a taken name) is the caller's error.
        /// </summary>
        public static async Task<IdentityUser> CreateWithRoleAsync(this UserManager<IdentityUser> userManager,
            IdentityUser user, string password, string role)
        {
            // A null password creates an account without a password, which is how WeChat users are
            // made; otherwise Identity checks the password while creating the user.
            var result = password == null ? await userManager.CreateAsync(user) : await userManager.CreateAsync(user, password);
            // The role is added only after the user exists; if creation fails, the same result
            // object carries the creation errors down to the throw.
            if (result.Succeeded)
            {
                result = await userManager.AddToRoleAsync(user, role);
            }
            // All Identity error descriptions are joined with spaces into one message.
            return result.Succeeded
                ? user
                : throw new UserFriendlyException(string.Join(" ", result.Errors.Select(e => e.Description)));
        }
    }
}

namespace QuaviNia.XTime.Store.Grants
{
    public class GrantAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor,
        UserManager<IdentityUser> userManager, WeChatMiniProgramClient weChatClient)
        : StoreAppService(db, httpContextAccessor), IGrantAppService, ITransientDependency
    {
        /// <summary>
        /// The customer behind the WeChat login code, made on first sign-in; null when the code gives
        /// no openid.
        /// </summary>
        public async Task<IdentityUser> GetCustomerForWeChat(Guid tenantId, string inviter, string code, Guid storeId)
        {
            var openId = await weChatClient.GetOpenIdAsync(code);
            if (openId == null)
            {
                return null;
            }
            // All rows with this openid are loaded; rows added below reuse the first row's UserId,
            // so any of them names the same user.
            var customers = await Db.StoreCustomers.Where(c => c.OpenId == openId).ToListAsync();
            var userId = customers.FirstOrDefault()?.UserId;
            if (userId == null)
            {
                // A first sign-in gets a password-less user named wx_ plus the openid, in the
                // customer role.
                var user = new IdentityUser { UserName = "wx_" + openId };
                userId = (await userManager.CreateWithRoleAsync(user, null, "customer")).Id;
            }
            // && binds tighter than ||, so a row is added when the openid has no row yet, or when
            // a real shop is given and none of its rows is for that shop. Example: rows exist only
            // for shop A; a sign-in for shop B adds a B row, while a sign-in with Guid.Empty adds
            // nothing once any row exists.
            if (customers.Count == 0 || storeId != Guid.Empty && customers.All(c => c.StoreId != storeId))
            {
                Db.StoreCustomers.Add(new StoreCustomers
                {
                    UserId = userId.Value, StoreId = storeId, OpenId = openId, Inviter = inviter, ApplicationClientId = tenantId
                });
                await Db.SaveChangesAsync();
            }
            // The user is reloaded with its roles included; FirstAsync throws if no user has that
            // id.
            return await Db.Users.Include(u => u.Roles).FirstAsync(u => u.Id == userId);
        }
    }
}

namespace QuaviNia.XTime.Store.User.App
{
    public class AccountAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor, UserManager<IdentityUser> userManager)
        : StoreAppService(db, httpContextAccessor), IAccountAppService, ITransientDependency
    {
        /// <summary>
        /// The user is created first, so an Identity refusal stops before any customer row is
        /// written; a missing StoreId is stored as Guid.Empty.
        /// </summary>
        public async Task<RegisterStoreCustomerResponseDto> RegisterCustomerAsync(RegisterStoreCustomerRequestDto input)
        {
            var user = await userManager.CreateWithRoleAsync(
                new IdentityUser { UserName = input.UserName, Name = input.Name, PhoneNumber = input.PhoneNumber }, input.Password, "customer");
            var customer = new StoreCustomers
            {
                UserId = user.Id, StoreId = input.StoreId ?? Guid.Empty, Name = input.Name, PhoneNumber = input.PhoneNumber
            };
            Db.StoreCustomers.Add(customer);
            await Db.SaveChangesAsync();
            // customer.Id is read after SaveChangesAsync has written the row.
            return new RegisterStoreCustomerResponseDto { UserId = user.Id, CustomerId = customer.Id };
        }
    }

    public class CustomersAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor)
        : StoreAppService(db, httpContextAccessor), ICustomersAppService, ITransientDependency
    {
        public async Task<StoreCustomersDto> GetCurrentCustomerAsync()
        {
            var userId = CurrentUserId;
            // A user can have one row per shop; the earliest-created row is returned, and a user
            // with no row raises EntityNotFoundException keyed by the user id.
            var customer = await Db.StoreCustomers.OrderBy(c => c.CreationTime).FirstOrDefaultAsync(c => c.UserId == userId)
                           ?? throw new EntityNotFoundException(typeof(StoreCustomers), userId);
            return customer.ToDto();
        }
    }
}

namespace QuaviNia.XTime.Store.User.Store
{
    public class AccountStoreAppService(UserManager<IdentityUser> userManager) : IAccountStoreAppService, ITransientDependency
    {
        /// <summary>
        /// A shop manager is only an Identity user in the store role; no shop or customer row is
        /// written here.
        /// </summary>
        public async Task RegisterStoreManagerAsync(RegisterStoreManagerRequestDto input)
        {
            await userManager.CreateWithRoleAsync(
                new IdentityUser { UserName = input.UserName, Name = input.Name, PhoneNumber = input.PhoneNumber }, input.Password, "store");
        }
    }
}
