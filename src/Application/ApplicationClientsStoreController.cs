/*
 * Returns the application-client entries for one application client id by delegating to the store
 * application service. Any authenticated user may call it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Mvc;
using QuaviNia.XTime.Store.Application.Store.Dtos;

namespace QuaviNia.XTime.Store.Application
{
    /// <summary>
    /// A plain [Authorize] only demands an authenticated user, and no named policy is checked,
    /// unlike the policy-guarded store controllers.
    /// </summary>
    [Area("store")]
    [RemoteService(Name = "Store")]
    [Route("api/store/store/application-clients")]
    [Authorize]
    public class ApplicationClientsStoreController
    {
        private readonly IApplicationClientsStoreAppService _applicationClientsStoreAppService;

        public ApplicationClientsStoreController(IApplicationClientsStoreAppService applicationClientsStoreAppService)
        {
            _applicationClientsStoreAppService = applicationClientsStoreAppService;
        }

        /// <summary>
        /// The Guid is taken from the route segment that follows application-client-id/.
        /// </summary>
        [HttpGet]
        [Route("application-client-id/{applicationClientId}")]
        public async Task<List<ApplicationClientsPageResponseDto>> GetListAsync(Guid applicationClientId)
        {
            return await _applicationClientsStoreAppService.GetListAsync(applicationClientId);
        }
    }
}
