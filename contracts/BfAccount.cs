/*
 * Store-side contract for a store's Bf account registration and funds. It covers creating,
 * modifying, querying and reading the registration, and paging registrations, configs and
 * contracts. It also checks the balance, makes withdrawals, and pages or reads them. A
 * registration is addressed by a registerId: the query and read calls take it as a Guid, and the
 * two notify calls take it as a string. The query and modify results come from the imported
 * payment DTO namespace; the StoreBf request and response types are declared below.
 */
using System.ComponentModel.DataAnnotations;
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
    /// <summary>
    /// All three fields are Required, so a null, empty or whitespace name, phone or card number
    /// fails validation.
    /// </summary>
    public class StoreBfAccountCreateRequestDto
    {
        [Required]
        public string Name { get; set; }

        [Required]
        public string Phone { get; set; }

        [Required]
        public string BankCardNo { get; set; }
    }

    public class StoreBfAccountCreateResponseDto
    {
        public Guid Id { get; set; }

        public string ApplyNo { get; set; }

        public string State { get; set; }
    }

    /// <summary>
    /// Only the phone and the bank card can be changed; the name given at creation is not part of
    /// this request.
    /// </summary>
    public class StoreBfAccountModifyRequestDto
    {
        public Guid RegisterId { get; set; }

        [Required]
        public string Phone { get; set; }

        [Required]
        public string BankCardNo { get; set; }
    }

    /// <summary>
    /// Inherits Id, ApplyNo and State from the create response. A read therefore returns everything
    /// create returned, plus the account details, contract number and creation time.
    /// </summary>
    public class StoreBfAccountDto : StoreBfAccountCreateResponseDto
    {
        public string Name { get; set; }

        public string Phone { get; set; }

        public string BankCardNo { get; set; }

        public string ContractNo { get; set; }

        public DateTime CreationTime { get; set; }
    }

    /// <summary>
    /// The register, config, contract and withdrawal page requests carry only the inherited
    /// SkipCount and MaxResultCount, with no filter fields.
    /// </summary>
    public class StoreBfAccountRegisterPageRequestDto : PagedResultRequestDto { }
    public class StoreBfAccountRegisterPageResponseDto : StoreBfAccountDto { }
    public class StoreBfAccountConfigPageRequestDto : PagedResultRequestDto { }

    public class StoreBfAccountConfigPageResponseDto
    {
        public Guid Id { get; set; }

        public Guid RegisterId { get; set; }

        public string LoginNo { get; set; }

        public string ContractNo { get; set; }

        public DateTime CreationTime { get; set; }
    }

    public class StoreBfContractPageRequestDto : PagedResultRequestDto { }

    public class StoreBfContractPageResponseDto
    {
        public Guid Id { get; set; }

        public Guid RegisterId { get; set; }

        public string ContractNo { get; set; }

        public string Name { get; set; }

        public DateTime CreationTime { get; set; }
    }

    public class StoreBfBalanceQueryRequestDto { }

    public class StoreBfBalanceQueryResponseDto
    {
        public decimal Balance { get; set; }
    }

    /// <summary>
    /// Range(0.01, 1e9) admits amounts from 0.01 up to 1,000,000,000. Amounts of 0, 0.005 or below
    /// fail validation.
    /// </summary>
    public class StoreBfWithdrawalRequestDto
    {
        [Range(0.01, 1e9)]
        public decimal Amount { get; set; }
    }

    public class StoreBfWithdrawalResponseDto
    {
        public Guid Id { get; set; }

        public string TradeNo { get; set; }

        public string State { get; set; }
    }

    public class StoreBfWithdrawalPageRequestDto : PagedResultRequestDto { }

    /// <summary>
    /// Each withdrawal row repeats Id, TradeNo and State from the withdrawal response and adds the
    /// amount and creation time. The detail type below adds nothing further.
    /// </summary>
    public class StoreBfWithdrawalPageResponseDto : StoreBfWithdrawalResponseDto
    {
        public decimal Amount { get; set; }

        public DateTime CreationTime { get; set; }
    }

    public class StoreBfWithdrawalDetailResponseDto : StoreBfWithdrawalPageResponseDto { }
}
