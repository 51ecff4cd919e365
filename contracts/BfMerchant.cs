/*
 * Admin contract for the merchant registration calls. They open a merchant with a name and phone,
 * upload a file against an Id, report, auth-bind an AppId, and query by a report id. A notify
 * callback takes its registration id as a string. Every call except the notify wraps its result in
 * ResponseData. The four step results all derive from MerchantQueryResponseDto without adding
 * members, so they share the query's shape.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;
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

    /// <summary>
    /// Generic envelope that pairs a numeric Code and a Message with the typed Data payload.
    /// </summary>
    public class ResponseData<T>
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}

namespace QuaviNia.XTime.Store.Store.Admin.Dtos
{
    public class StoreBfMerchantCreateRequestDto
    {
        [Required]
        public string Name { get; set; }

        [Required]
        public string Phone { get; set; }
    }

    public class StoreBfMerchantCreateUploadRequestDto
    {
        public Guid Id { get; set; }

        [Required]
        public IFormFile File { get; set; }
    }

    public class StoreBfMerchantReportRequestDto
    {
        public Guid Id { get; set; }
    }

    /// <summary>
    /// Reuses Id from the report request. Bind is a plain bool, so it is false when the caller
    /// leaves it out.
    /// </summary>
    public class StoreBfMerchantAuthBindRequestDto : StoreBfMerchantReportRequestDto
    {
        [Required]
        public string AppId { get; set; }

        public bool Bind { get; set; }
    }

    public class StoreBfMerchantCreateResponseDto : MerchantQueryResponseDto { }
    public class StoreBfMerchantCreateUploadResponseDto : MerchantQueryResponseDto { }
    public class StoreBfMerchantReportResponseDto : MerchantQueryResponseDto { }
    public class StoreBfMerchantAuthBindResponseDto : MerchantQueryResponseDto { }
}
