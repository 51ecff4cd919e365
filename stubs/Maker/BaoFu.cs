// Stand-in for the maker's BaoFu payment module (not available here): only the types this module's code uses.
namespace QuaviNia.BaoFu.Payment.Dtos
{
    public class AccountModifyResponseDto
    {
        public string ApplyNo { get; set; }

        public string State { get; set; }
    }

    public class CreateAccountQueryResponseDto : AccountModifyResponseDto
    {
        public string ContractNo { get; set; }
    }

    public class MerchantQueryResponseDto
    {
        public Guid Id { get; set; }

        public string MerchantNo { get; set; }

        public string State { get; set; }

        public string FileId { get; set; }

        public string ReportNo { get; set; }

        public string AppId { get; set; }
    }
}
