using QuaviNia.BaoFu.Payment.Dtos;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.XTime.Store.Store.Store
{
    public interface IStoreBfAccountStoreAppService
    {
        Task<StoreBfAccountCreateResponseDto> CreateAsync(StoreBfAccountCreateRequestDto input);
        Task OpenNotifyAsync(string registerId);
        Task<CreateAccountQueryResponseDto> QueryAsync(Guid registerId);
        Task<AccountModifyResponseDto> ModifyAsync(StoreBfAccountModifyRequestDto input);
        Task<PagedResultDto<StoreBfAccountRegisterPageResponseDto>> GetPageAsync(StoreBfAccountRegisterPageRequestDto input);
        Task<StoreBfAccountDto> GetAsync(Guid registerId);
        Task<PagedResultDto<StoreBfAccountConfigPageResponseDto>> GetConfigPageAsync(StoreBfAccountConfigPageRequestDto input);
        Task<PagedResultDto<StoreBfContractPageResponseDto>> GetContractPageAsync(StoreBfContractPageRequestDto input);
        Task<StoreBfBalanceQueryResponseDto> QueryBalanceAsync(StoreBfBalanceQueryRequestDto input);
        Task<StoreBfWithdrawalResponseDto> WithdrawalAsync(StoreBfWithdrawalRequestDto input);
        Task WithdrawalNotifyAsync(string registerId);
        Task<PagedResultDto<StoreBfWithdrawalPageResponseDto>> GetWithdrawalPageAsync(StoreBfWithdrawalPageRequestDto input);
        Task<StoreBfWithdrawalDetailResponseDto> GetWithdrawalDetailAsync(Guid id);
    }
}

namespace QuaviNia.XTime.Store.Store.Store.Dtos
{
    public class StoreBfAccountCreateRequestDto { }
    public class StoreBfAccountCreateResponseDto { }
    public class StoreBfAccountModifyRequestDto { }
    public class StoreBfAccountDto { }
    public class StoreBfAccountRegisterPageRequestDto : PagedResultRequestDto { }
    public class StoreBfAccountRegisterPageResponseDto { }
    public class StoreBfAccountConfigPageRequestDto : PagedResultRequestDto { }
    public class StoreBfAccountConfigPageResponseDto { }
    public class StoreBfContractPageRequestDto : PagedResultRequestDto { }
    public class StoreBfContractPageResponseDto { }
    public class StoreBfBalanceQueryRequestDto { }
    public class StoreBfBalanceQueryResponseDto { }
    public class StoreBfWithdrawalRequestDto { }
    public class StoreBfWithdrawalResponseDto { }
    public class StoreBfWithdrawalPageRequestDto : PagedResultRequestDto { }
    public class StoreBfWithdrawalPageResponseDto { }
    public class StoreBfWithdrawalDetailResponseDto { }
}
