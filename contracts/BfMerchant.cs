using QuaviNia.BaoFu.Payment.Dtos;
using QuaviNia.XTime.Store.Store.Admin.Dtos;

namespace QuaviNia.XTime.Store.Store
{
    public interface IStoreBfMerchantRegisterAdminService
    {
        Task<ResponseData<StoreBfMerchantCreateResponseDto>> OpenAsync(StoreBfMerchantCreateRequestDto input);
        Task<ResponseData<StoreBfMerchantCreateUploadResponseDto>> UploadAsync(StoreBfMerchantCreateUploadRequestDto input);
        Task ApplyNotifyAsync(string bfMerchantRegisterId);
        Task<ResponseData<StoreBfMerchantReportResponseDto>> ReportAsync(StoreBfMerchantReportRequestDto input);
        Task<ResponseData<StoreBfMerchantAuthBindResponseDto>> AuthBindAsync(StoreBfMerchantAuthBindRequestDto input);
        Task<ResponseData<MerchantQueryResponseDto>> QueryAsync(Guid reportId);
    }

    public class ResponseData<T>
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Admin.Dtos
{
    public class StoreBfMerchantCreateRequestDto { }
    public class StoreBfMerchantCreateResponseDto { }
    public class StoreBfMerchantCreateUploadRequestDto { }
    public class StoreBfMerchantCreateUploadResponseDto { }
    public class StoreBfMerchantReportRequestDto { }
    public class StoreBfMerchantReportResponseDto { }
    public class StoreBfMerchantAuthBindRequestDto { }
    public class StoreBfMerchantAuthBindResponseDto { }
}
