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
using static QuaviNia.BaoFu.Payment.BaoFuPaymentClient;

namespace QuaviNia.XTime.Store.Store
{
    /// <summary>
    /// A shop's account application to the payment provider; its login number there is the shop id.
    /// </summary>
    public class StoreBfAccountRegisters : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }

        public string BankCardNo { get; set; }

        public string ApplyNo { get; set; }

        public string State { get; set; }

        public string ContractNo { get; set; }
    }

    public class StoreBfAccountConfigs : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public Guid RegisterId { get; set; }

        public string LoginNo { get; set; }

        public string ContractNo { get; set; }
    }

    public class StoreBfContracts : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public Guid RegisterId { get; set; }

        public string ContractNo { get; set; }

        public string Name { get; set; }
    }

    public class StoreBfWithdrawals : Entity, IStoreEntity
    {
        public Guid StoreId { get; set; }

        public Guid RegisterId { get; set; }

        public string TradeNo { get; set; }

        public decimal Amount { get; set; }

        public string State { get; set; }
    }

    public class StoreBfMerchantRegisters : Entity
    {
        public string Name { get; set; }

        public string Phone { get; set; }

        public string MerchantNo { get; set; }

        public string State { get; set; }

        public string FileId { get; set; }

        public string ReportNo { get; set; }

        public string AppId { get; set; }
    }
}

namespace QuaviNia.XTime.Store
{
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
}

namespace QuaviNia.XTime.Store.Store.Store
{
    public class StoreBfAccountStoreAppService(StoreDbContext db, IHttpContextAccessor httpContextAccessor, BaoFuPaymentClient baoFu)
        : StoreAppService(db, httpContextAccessor), IStoreBfAccountStoreAppService, ITransientDependency
    {
        private readonly IHttpContextAccessor _http = httpContextAccessor;

        public async Task<StoreBfAccountCreateResponseDto> CreateAsync(StoreBfAccountCreateRequestDto input)
        {
            var row = input.ToEntity();
            row.StoreId = await GetCurrentStoreIdAsync();
            var t = baoFu.OpenAccount(row.StoreId.ToString(), new() { ["name"] = row.Name, ["phone"] = row.Phone, ["bankCardNo"] = row.BankCardNo });
            (row.ApplyNo, row.State) = (t.TradeNo, t.State);
            Db.Add(row);
            await Db.SaveChangesAsync();
            return row.ToDto();
        }

        public async Task OpenNotifyAsync(string registerId)
        {
            var row = await GetOrNotFoundAsync(Db.StoreBfAccountRegisters, Guid.TryParse(registerId, out var id) ? id : Guid.Empty);
            var t = await baoFu.NotifyAsync("ACCOUNT", _http.HttpContext!.Request.Body);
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
            if (row.State != Success && t.State == Success)
            {
                row.ContractNo = t.Data["contractNo"];
                Db.Add(new StoreBfAccountConfigs { StoreId = row.StoreId, RegisterId = row.Id, LoginNo = t.Data["loginNo"], ContractNo = row.ContractNo });
                Db.Add(new StoreBfContracts { StoreId = row.StoreId, RegisterId = row.Id, ContractNo = row.ContractNo, Name = row.Name });
            }
            row.State = t.State;
            await Db.SaveChangesAsync();
        }

        public async Task<CreateAccountQueryResponseDto> QueryAsync(Guid registerId)
        {
            var row = await GetInStoreAsync<StoreBfAccountRegisters>(registerId);
            await RecordAsync(row, baoFu.Get("ACCOUNT", row.ApplyNo));
            return new() { ApplyNo = row.ApplyNo, State = row.State, ContractNo = row.ContractNo };
        }

        public async Task<AccountModifyResponseDto> ModifyAsync(StoreBfAccountModifyRequestDto input)
        {
            var row = await GetInStoreAsync<StoreBfAccountRegisters>(input.RegisterId);
            var t = baoFu.ModifyAccount(row.ApplyNo, new() { ["phone"] = input.Phone, ["bankCardNo"] = input.BankCardNo });
            (row.Phone, row.BankCardNo) = (input.Phone, input.BankCardNo);
            await Db.SaveChangesAsync();
            return new() { ApplyNo = t.TradeNo, State = t.State };
        }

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
            var config = await Db.StoreBfAccountConfigs.FirstOrDefaultAsync(c => c.StoreId == storeId) ?? throw new UserFriendlyException("店铺还没有开户");
            var t = baoFu.Withdraw(config.LoginNo, input.Amount);
            var row = new StoreBfWithdrawals { StoreId = storeId, RegisterId = config.RegisterId, TradeNo = t.TradeNo, Amount = t.Amount, State = t.State };
            Db.Add(row);
            await Db.SaveChangesAsync();
            return row.ToDto();
        }

        public async Task WithdrawalNotifyAsync(string registerId)
        {
            var t = await baoFu.NotifyAsync("WITHDRAW", _http.HttpContext!.Request.Body);
            var row = t == null ? null : await Db.StoreBfWithdrawals.FirstOrDefaultAsync(w => w.TradeNo == t.TradeNo);
            if (row?.RegisterId.ToString() == registerId)
            {
                row.State = t.State;
                await Db.SaveChangesAsync();
            }
        }

        public Task<PagedResultDto<StoreBfWithdrawalPageResponseDto>> GetWithdrawalPageAsync(StoreBfWithdrawalPageRequestDto input) =>
            PageOfShopAsync(Db.StoreBfWithdrawals, input, e => (StoreBfWithdrawalPageResponseDto)e.ToDto());

        public async Task<StoreBfWithdrawalDetailResponseDto> GetWithdrawalDetailAsync(Guid id)
        {
            var row = await GetInStoreAsync<StoreBfWithdrawals>(id);
            row.State = baoFu.Get("WITHDRAW", row.TradeNo).State;
            await Db.SaveChangesAsync();
            return row.ToDto();
        }
    }
}

namespace QuaviNia.XTime.Store.Store
{
    public class StoreBfMerchantRegisterAdminService(StoreDbContext db, IHttpContextAccessor httpContextAccessor, BaoFuPaymentClient baoFu)
        : StoreAppService(db, httpContextAccessor), IStoreBfMerchantRegisterAdminService, ITransientDependency
    {
        private readonly IHttpContextAccessor _http = httpContextAccessor;

        private static ResponseData<T> Ok<T>(T data) => new() { Message = "success", Data = data };

        private async Task<StoreBfMerchantRegisters> ApplyAsync(Guid id, Func<string, BaoFuTrade> call)
        {
            var row = await GetOrNotFoundAsync(Db.StoreBfMerchantRegisters, id);
            var t = call(row.MerchantNo);
            (row.State, row.FileId, row.ReportNo, row.AppId) = (t.State, t.Data.GetValueOrDefault("fileId"), t.Data.GetValueOrDefault("reportNo"), t.Data.GetValueOrDefault("appId"));
            await Db.SaveChangesAsync();
            return row;
        }

        public async Task<ResponseData<StoreBfMerchantCreateResponseDto>> OpenAsync(StoreBfMerchantCreateRequestDto input)
        {
            var t = baoFu.OpenMerchant(new() { ["name"] = input.Name, ["phone"] = input.Phone });
            var row = new StoreBfMerchantRegisters { Name = input.Name, Phone = input.Phone, MerchantNo = t.TradeNo, State = t.State };
            Db.Add(row);
            await Db.SaveChangesAsync();
            return Ok(new StoreBfMerchantCreateResponseDto { Id = row.Id, MerchantNo = row.MerchantNo, State = row.State });
        }

        public async Task<ResponseData<StoreBfMerchantCreateUploadResponseDto>> UploadAsync(StoreBfMerchantCreateUploadRequestDto input)
        {
            var row = await ApplyAsync(input.Id, no => baoFu.Upload(no, input.File.FileName, input.File.Length));
            return Ok(new StoreBfMerchantCreateUploadResponseDto { Id = row.Id, FileId = row.FileId });
        }

        public async Task ApplyNotifyAsync(string bfMerchantRegisterId)
        {
            var row = await GetOrNotFoundAsync(Db.StoreBfMerchantRegisters, Guid.TryParse(bfMerchantRegisterId, out var id) ? id : Guid.Empty);
            var t = await baoFu.NotifyAsync("MERCHANT", _http.HttpContext!.Request.Body);
            if (t?.TradeNo == row.MerchantNo)
            {
                row.State = t.State;
                await Db.SaveChangesAsync();
            }
        }

        public async Task<ResponseData<StoreBfMerchantReportResponseDto>> ReportAsync(StoreBfMerchantReportRequestDto input)
        {
            var row = await ApplyAsync(input.Id, baoFu.Report);
            return Ok(new StoreBfMerchantReportResponseDto { Id = row.Id, ReportNo = row.ReportNo });
        }

        public async Task<ResponseData<StoreBfMerchantAuthBindResponseDto>> AuthBindAsync(StoreBfMerchantAuthBindRequestDto input)
        {
            var row = await ApplyAsync(input.Id, no => baoFu.AuthBind(no, input.AppId, input.Bind));
            return Ok(new StoreBfMerchantAuthBindResponseDto { Id = row.Id, AppId = row.AppId });
        }

        public async Task<ResponseData<MerchantQueryResponseDto>> QueryAsync(Guid reportId)
        {
            var row = await ApplyAsync(reportId, no => baoFu.Get("MERCHANT", no));
            return Ok(new MerchantQueryResponseDto { MerchantNo = row.MerchantNo, State = row.State, FileId = row.FileId, ReportNo = row.ReportNo, AppId = row.AppId });
        }
    }
}
