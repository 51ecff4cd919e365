/*
 * Declares the account contracts: a WeChat-based customer lookup, customer self-registration,
 * reading the current customer, and shop manager registration. The customer registration request
 * extends the manager request. Both therefore share the user name, password, name and phone fields
 * and their validation, and the customer version adds an optional shop.
 */
using System.ComponentModel.DataAnnotations;
using QuaviNia.XTime.Store.User.App.Dtos;
using QuaviNia.XTime.Store.User.Store.Dtos;
using Volo.Abp.Identity;

namespace QuaviNia.XTime.Store.Grants
{
    public interface IGrantAppService
    {
        Task<IdentityUser> GetCustomerForWeChat(Guid tenantId, string inviter, string code, Guid storeId);
    }
}

namespace QuaviNia.XTime.Store.User.App
{
    public interface IAccountAppService
    {
        Task<RegisterStoreCustomerResponseDto> RegisterCustomerAsync(RegisterStoreCustomerRequestDto input);
    }

    public interface ICustomersAppService
    {
        Task<StoreCustomersDto> GetCurrentCustomerAsync();
    }
}

namespace QuaviNia.XTime.Store.User.App.Dtos
{
    public class RegisterStoreCustomerRequestDto : RegisterStoreManagerRequestDto
    {
        public Guid? StoreId { get; set; }
    }

    public class RegisterStoreCustomerResponseDto
    {
        public Guid UserId { get; set; }

        public Guid CustomerId { get; set; }
    }
}

namespace QuaviNia.XTime.Store.User.Store
{
    public interface IAccountStoreAppService
    {
        Task RegisterStoreManagerAsync(RegisterStoreManagerRequestDto input);
    }
}

namespace QuaviNia.XTime.Store.User.Store.Dtos
{
    public class RegisterStoreManagerRequestDto
    {
        /// <summary>
        /// User names must be 3 to 64 characters. The password is only required here, with no
        /// length rule.
        /// </summary>
        [Required, StringLength(64, MinimumLength = 3)]
        public string UserName { get; set; }

        [Required]
        public string Password { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }
    }
}
