/*
 * Manages a shop's account with the payment provider, and an admin's merchant registration there.
 * A shop applies for an account using its own id as the provider login number. The provider's
 * state reaches the application row either from a notification or from a query, and both go
 * through RecordAsync, which on success adds the shop's config and contract rows. A shop with a
 * config row can then check its balance and withdraw; withdrawal state is refreshed from
 * notifications and on each detail read. Admin merchant calls, and matching merchant
 * notifications, end in AnswerAsync, which stores the provider's state and wraps its reply.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using QuaviNia.BaoFu.Payment;
using QuaviNia.BaoFu.Payment.Dtos;
using QuaviNia.XTime.Store.Store;
using QuaviNia.XTime.Store.Store.Admin.Dtos;
using QuaviNia.XTime.Store.Store.Store;
using QuaviNia.XTime.Store.Store.Store.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Store;

/// <summary>
/// A shop's account application to the payment provider, where the shop's id is its login number.
/// </summary>
public class StoreBfAccountRegisters : Entity, IStoreEntity
{
    public Guid StoreId { get; set; }

    public string Name { get; set; }

    public string Phone { get; set; }

    public string BankCardNo { get; set; }

    /// <summary>
    /// The trade number the provider returned for the application; notifications and queries are
    /// matched by it.
    /// </summary>
    public string ApplyNo { get; set; }

    public string State { get; set; }

    /// <summary>
    /// Filled in from the provider's data when the account opens.
    /// </summary>
    public string ContractNo { get; set; }
}

/// <summary>
/// A row of a shop's opened provider account.
/// </summary>
public abstract class StoreBfAccountRow : Entity, IStoreEntity
{
    public Guid StoreId { get; set; }

    /// <summary>
    /// The application row the account came from.
    /// </summary>
    public Guid RegisterId { get; set; }

    public string ContractNo { get; set; }
}

public class StoreBfAccountConfigs : StoreBfAccountRow
{
    public string LoginNo { get; set; }
}

public class StoreBfContracts : StoreBfAccountRow
{
    public string Name { get; set; }
}

public class StoreBfWithdrawals : StoreBfAccountRow
{
    /// <summary>
    /// Notifications find the withdrawal by this number.
    /// </summary>
    public string TradeNo { get; set; }

    /// <summary>
    /// The amount the provider's trade reports, not the amount asked for.
    /// </summary>
    public decimal Amount { get; set; }

    public string State { get; set; }
}

public class StoreBfMerchantRegisters : Entity
{
    public string Name { get; set; }

    public string Phone { get; set; }

    public string MerchantNo { get; set; }

    public string State { get; set; }
}

public partial class StoreDbContext
{
    public DbSet<StoreBfAccountRegisters> StoreBfAccountRegisters { get; set; }

    public DbSet<StoreBfAccountConfigs> StoreBfAccountConfigs { get; set; }

    public DbSet<StoreBfContracts> StoreBfContracts { get; set; }

    public DbSet<StoreBfWithdrawals> StoreBfWithdrawals { get; set; }

    public DbSet<StoreBfMerchantRegisters> StoreBfMerchantRegisters { get; set; }
}

public static partial class StoreMapper
{
    public static partial StoreBfAccountRegisters ToEntity(this StoreBfAccountCreateRequestDto input);

    public static partial StoreBfAccountRegisterPageResponseDto ToDto(this StoreBfAccountRegisters e);

    public static partial StoreBfAccountConfigPageResponseDto ToDto(this StoreBfAccountConfigs e);

    public static partial StoreBfContractPageResponseDto ToDto(this StoreBfContracts e);

    public static partial StoreBfWithdrawalDetailResponseDto ToDto(this StoreBfWithdrawals e);
}

public class StoreBfAccountStoreAppService(StoreDbContext db, IHttpContextAccessor h, BaoFuPaymentClient baoFu)
    : StoreAppService(db, h), IStoreBfAccountStoreAppService, ITransientDependency
{
    public async Task<StoreBfAccountCreateResponseDto> CreateAsync(StoreBfAccountCreateRequestDto input)
    {
        var row = input.ToEntity();
        row.StoreId = await GetCurrentStoreIdAsync();
        // The shop id's string form is sent as loginNo; QueryBalanceAsync later asks for the
        // balance under the same string.
        var t = baoFu.Start("ACCOUNT", data: new() { ["loginNo"] = row.StoreId.ToString(), ["name"] = row.Name, ["phone"] = row.Phone, ["bankCardNo"] = row.BankCardNo });
        (row.ApplyNo, row.State) = (t.TradeNo, t.State);
        // The provider is called before the row is saved; the application number and first state
        // come from that call.
        Db.Add(row);
        await Db.SaveChangesAsync();
        return row.ToDto();
    }

    public async Task OpenNotifyAsync(string registerId)
    {
        // An id that does not parse is replaced by default(Guid) before the lookup.
        var row = await GetOrNotFoundAsync(Db.StoreBfAccountRegisters, Guid.TryParse(registerId, out var id) ? id : default);
        var t = await baoFu.NotifyAsync("ACCOUNT");
        // The notification is recorded only when its trade number equals this application's
        // ApplyNo.
        if (t?.TradeNo == row.ApplyNo)
        {
            await RecordAsync(row, t);
        }
    }

    /// <summary>
    /// Records the provider's state of the application; an opened account gets its config and contract rows.
    /// </summary>
    private async Task RecordAsync(StoreBfAccountRegisters row, BaoFuTrade t)
    {
        // Config and contract rows are added only on a change into success, so repeated success
        // notifications or queries add no duplicates. The login number comes back in the
        // provider's data, not from StoreId.
        if (row.State != t.State && t.State == BaoFuPaymentClient.Success)
        {
            row.ContractNo = t.Data["contractNo"];
            Db.Add(new StoreBfAccountConfigs { StoreId = row.StoreId, RegisterId = row.Id, LoginNo = t.Data["loginNo"], ContractNo = row.ContractNo });
            Db.Add(new StoreBfContracts { StoreId = row.StoreId, RegisterId = row.Id, ContractNo = row.ContractNo, Name = row.Name });
        }
        // The state is stored whatever it is, including failures.
        row.State = t.State;
        await Db.SaveChangesAsync();
    }

    public async Task<CreateAccountQueryResponseDto> QueryAsync(Guid registerId)
    {
        var row = await GetInStoreAsync<StoreBfAccountRegisters>(registerId);
        // Asks the provider directly and records the answer through the same path as the
        // notification, so polling can also open the account.
        await RecordAsync(row, baoFu.Get("ACCOUNT", row.ApplyNo));
        return new() { ApplyNo = row.ApplyNo, State = row.State, ContractNo = row.ContractNo };
    }

    public async Task<AccountModifyResponseDto> ModifyAsync(StoreBfAccountModifyRequestDto input)
    {
        var row = await GetInStoreAsync<StoreBfAccountRegisters>(input.RegisterId);
        // Each assignment inside a call updates the row before its value is sent. The phone and
        // bank card go out as two separate updates, and only the second trade is returned.
        baoFu.Set("ACCOUNT", row.ApplyNo, true, "phone", row.Phone = input.Phone);
        var t = baoFu.Set("ACCOUNT", row.ApplyNo, true, "bankCardNo", row.BankCardNo = input.BankCardNo);
        // Both row changes are saved only after both provider calls return.
        await Db.SaveChangesAsync();
        return new() { ApplyNo = t.TradeNo, State = t.State };
    }

    /// <summary>
    /// The constraint gives access to StoreId and CreationTime; every shop page is limited to the
    /// current shop and lists newest first.
    /// </summary>
    private async Task<PagedResultDto<TDto>> PageOfShopAsync<T, TDto>(IQueryable<T> query, PagedResultRequestDto input, Func<T, TDto> map)
        where T : Entity, IStoreEntity
    {
        var storeId = await GetCurrentStoreIdAsync();
        return await PageAsync(query.Where(e => e.StoreId == storeId).OrderByDescending(e => e.CreationTime), input, map);
    }

    public Task<PagedResultDto<StoreBfAccountRegisterPageResponseDto>> GetPageAsync(StoreBfAccountRegisterPageRequestDto input) =>
        PageOfShopAsync(Db.StoreBfAccountRegisters, input, e => e.ToDto());

    public async Task<StoreBfAccountDto> GetAsync(Guid registerId) => (await GetInStoreAsync<StoreBfAccountRegisters>(registerId)).ToDto();

    public Task<PagedResultDto<StoreBfAccountConfigPageResponseDto>> GetConfigPageAsync(StoreBfAccountConfigPageRequestDto input) =>
        PageOfShopAsync(Db.StoreBfAccountConfigs, input, e => e.ToDto());

    public Task<PagedResultDto<StoreBfContractPageResponseDto>> GetContractPageAsync(StoreBfContractPageRequestDto input) =>
        PageOfShopAsync(Db.StoreBfContracts, input, e => e.ToDto());

    public async Task<StoreBfBalanceQueryResponseDto> QueryBalanceAsync(StoreBfBalanceQueryRequestDto input) =>
        new() { Balance = baoFu.GetBalance((await GetCurrentStoreIdAsync()).ToString()) };

    public async Task<StoreBfWithdrawalResponseDto> WithdrawalAsync(StoreBfWithdrawalRequestDto input)
    {
        var storeId = await GetCurrentStoreIdAsync();
        // A shop with no config row, meaning its account never reached success in RecordAsync,
        // cannot withdraw; the first config row found supplies the login and contract numbers.
        var config = await Db.StoreBfAccountConfigs.FirstOrDefaultAsync(c => c.StoreId == storeId) ?? throw new UserFriendlyException("店铺还没有开户");
        var t = baoFu.Debit("WITHDRAW", config.LoginNo, input.Amount);
        // The stored Amount and State are the provider's values, as returned by the debit.
        var row = new StoreBfWithdrawals { StoreId = storeId, RegisterId = config.RegisterId, ContractNo = config.ContractNo, TradeNo = t.TradeNo, Amount = t.Amount, State = t.State };
        Db.Add(row);
        await Db.SaveChangesAsync();
        return row.ToDto();
    }

    public async Task WithdrawalNotifyAsync(string registerId)
    {
        var t = await baoFu.NotifyAsync("WITHDRAW");
        var row = t == null ? null : await Db.StoreBfWithdrawals.FirstOrDefaultAsync(w => w.TradeNo == t.TradeNo);
        // The route's registerId must equal the withdrawal's RegisterId in Guid's default string
        // form, lowercase with hyphens. An unknown trade number leaves row null, which fails the
        // comparison for any non-null registerId.
        if (row?.RegisterId.ToString() == registerId)
        {
            row.State = t.State;
            await Db.SaveChangesAsync();
        }
    }

    public Task<PagedResultDto<StoreBfWithdrawalPageResponseDto>> GetWithdrawalPageAsync(StoreBfWithdrawalPageRequestDto input) =>
        PageOfShopAsync(Db.StoreBfWithdrawals, input, StoreBfWithdrawalPageResponseDto (e) => e.ToDto());

    public async Task<StoreBfWithdrawalDetailResponseDto> GetWithdrawalDetailAsync(Guid id)
    {
        var row = await GetInStoreAsync<StoreBfWithdrawals>(id);
        // Every detail read asks the provider again and saves the fresh state.
        row.State = baoFu.Get("WITHDRAW", row.TradeNo).State;
        await Db.SaveChangesAsync();
        return row.ToDto();
    }
}

public class StoreBfMerchantRegisterAdminService(StoreDbContext db, IHttpContextAccessor h, BaoFuPaymentClient baoFu)
    : StoreAppService(db, h), IStoreBfMerchantRegisterAdminService, ITransientDependency
{
    /// <summary>
    /// Records the provider's state on the merchant row and wraps the provider's answer.
    /// </summary>
    private async Task<ResponseData<T>> AnswerAsync<T>(StoreBfMerchantRegisters row, BaoFuTrade t) where T : MerchantQueryResponseDto, new()
    {
        row.State = t.State;
        await Db.SaveChangesAsync();
        // A key missing from the provider's data gives null rather than an exception.
        Func<string, string> data = t.Data.GetValueOrDefault;
        // Message is always success; the provider's outcome shows only in State.
        return new() { Message = "success", Data = new T { Id = row.Id, MerchantNo = t.TradeNo, State = t.State, FileId = data("fileId"), ReportNo = data("reportNo"), AppId = data("appId") } };
    }

    private async Task<ResponseData<T>> CallAsync<T>(Guid id, Func<string, BaoFuTrade> call) where T : MerchantQueryResponseDto, new()
    {
        var row = await GetOrNotFoundAsync(Db.StoreBfMerchantRegisters, id);
        // The provider is called with the row's MerchantNo, and the answer is recorded on that
        // row.
        return await AnswerAsync<T>(row, call(row.MerchantNo));
    }

    public Task<ResponseData<StoreBfMerchantCreateResponseDto>> OpenAsync(StoreBfMerchantCreateRequestDto input)
    {
        var t = baoFu.Start("MERCHANT", data: new() { ["name"] = input.Name, ["phone"] = input.Phone });
        // The row is only added here; the SaveChangesAsync in AnswerAsync inserts it together with
        // its first state.
        var row = new StoreBfMerchantRegisters { Name = input.Name, Phone = input.Phone, MerchantNo = t.TradeNo };
        Db.Add(row);
        return AnswerAsync<StoreBfMerchantCreateResponseDto>(row, t);
    }

    public Task<ResponseData<StoreBfMerchantCreateUploadResponseDto>> UploadAsync(StoreBfMerchantCreateUploadRequestDto input) =>
        CallAsync<StoreBfMerchantCreateUploadResponseDto>(input.Id, baoFu.Upload);

    public async Task ApplyNotifyAsync(string bfMerchantRegisterId)
    {
        var row = await GetOrNotFoundAsync(Db.StoreBfMerchantRegisters, Guid.TryParse(bfMerchantRegisterId, out var id) ? id : default);
        var t = await baoFu.NotifyAsync("MERCHANT");
        // As with account notifications, only a notification whose trade number matches MerchantNo
        // is recorded.
        if (t?.TradeNo == row.MerchantNo)
        {
            await AnswerAsync<MerchantQueryResponseDto>(row, t);
        }
    }

    public Task<ResponseData<StoreBfMerchantReportResponseDto>> ReportAsync(StoreBfMerchantReportRequestDto input) =>
        CallAsync<StoreBfMerchantReportResponseDto>(input.Id, baoFu.Report);

    /// <summary>
    /// Binding sends the given AppId; unbinding sends null for appId.
    /// </summary>
    public Task<ResponseData<StoreBfMerchantAuthBindResponseDto>> AuthBindAsync(StoreBfMerchantAuthBindRequestDto input) =>
        CallAsync<StoreBfMerchantAuthBindResponseDto>(input.Id, no => baoFu.Set("MERCHANT", no, true, "appId", input.Bind ? input.AppId : null));

    /// <summary>
    /// reportId is used as the merchant row's id.
    /// </summary>
    public Task<ResponseData<MerchantQueryResponseDto>> QueryAsync(Guid reportId) =>
        CallAsync<MerchantQueryResponseDto>(reportId, no => baoFu.Get("MERCHANT", no));
}
