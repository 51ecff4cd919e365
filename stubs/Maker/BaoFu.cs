// Stand-in for the maker's BaoFu payment module (not available here): only the types this module's code uses.
namespace QuaviNia.BaoFu.Payment.Dtos
{
    public class CreateAccountQueryResponseDto { }
    public class AccountModifyResponseDto { }
    public class MerchantQueryResponseDto { }
}
