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

    public interface ICumtomersAppService
    {
        Task<StoreCustomersDto> GetCurrentCumtomerAsync();
    }
}

namespace QuaviNia.XTime.Store.User.App.Dtos
{
    public class RegisterStoreCustomerRequestDto { }
    public class RegisterStoreCustomerResponseDto { }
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
    public class RegisterStoreManagerRequestDto { }
}
