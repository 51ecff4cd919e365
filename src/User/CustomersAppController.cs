/*
 * Returns the current customer's profile and passes no input to the customers app service. The
 * class-level [Authorize] without a policy admits any authenticated caller.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using QuaviNia.XTime.Store.Store.App.Dtos;
using QuaviNia.XTime.Store.User.App;

namespace QuaviNia.XTime.Store.User;

[Area("store")]
[RemoteService(Name = StoreRemoteServiceConsts.RemoteServiceName)]
[Authorize]
[Route("api/store/app/customer")]
public class CustomersAppController : StoreController
{
    private readonly ICustomersAppService _customersAppService;

    public CustomersAppController(ICustomersAppService customersAppService)
    {
        _customersAppService = customersAppService;
    }

    [HttpGet, Route("current")]
    public virtual async Task<StoreCustomersDto> GetCurrentCustomerAsync()
    {
        // No id is taken from the request, so which customer is returned is decided inside the
        // service, not by the URL.
        return await _customersAppService.GetCurrentCustomerAsync();
    }
}
