// Stand-in for Volo.Abp.AspNetCore.Mvc (not served here): the controller base, the module that adds
// MVC, and the three behaviours this module's controllers rely on: complex parameters of
// POST/PUT/PATCH actions bind from the JSON body, an invalid model state answers 400, and the
// framework's exceptions answer 403/404, each with an {"error": ...} body.
using System.ComponentModel;
using System.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Mvc
{
    /// <summary>
    /// ABP's base also exposes services such as the current user and object mapper; this one
    /// carries only the resource type.
    /// </summary>
    public abstract class AbpControllerBase : ControllerBase
    {
        public Type LocalizationResource { get; protected set; }
    }

    public class AbpAspNetCoreMvcModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            var mvcBuilder = context.Services.AddControllers(options =>
            {
                options.Conventions.Add(new BodyBindingConvention());
                options.Filters.Add<ErrorResultFilter>();
            });
            context.Services.ExecutePreConfiguredActions(mvcBuilder);
        }
    }

    public static class MvcBuilderExtensions
    {
        public static void AddApplicationPartIfNotExists(this IMvcBuilder mvcBuilder, Assembly assembly)
        {
            var parts = mvcBuilder.PartManager.ApplicationParts;
            if (!parts.OfType<AssemblyPart>().Any(p => p.Assembly == assembly))
            {
                parts.Add(new AssemblyPart(assembly));
            }
        }
    }

    public class BodyBindingConvention : IApplicationModelConvention
    {
        private static readonly string[] BodyMethods = ["POST", "PUT", "PATCH"];

        public void Apply(ApplicationModel application)
        {
            foreach (var action in application.Controllers.SelectMany(c => c.Actions))
            {
                var verbs = action.Attributes.OfType<Microsoft.AspNetCore.Mvc.Routing.IActionHttpMethodProvider>().SelectMany(a => a.HttpMethods);
                if (!verbs.Any(BodyMethods.Contains))
                {
                    continue;
                }
                foreach (var parameter in action.Parameters.Where(p => p.BindingInfo?.BindingSource == null
                             && !TypeDescriptor.GetConverter(p.ParameterType).CanConvertFrom(typeof(string))))
                {
                    parameter.BindingInfo = BindingInfo.GetBindingInfo([new FromBodyAttribute()]);
                }
            }
        }
    }

    public class ErrorResultFilter : IActionFilter, IExceptionFilter
    {
        public void OnActionExecuting(ActionExecutingContext context)
        {
            if (context.ModelState.IsValid)
            {
                return;
            }
            var errors = context.ModelState.Where(e => e.Value.Errors.Count > 0)
                .SelectMany(e => e.Value.Errors.Select(x => new { message = x.ErrorMessage, members = new[] { e.Key } }))
                .ToList();
            context.Result = new BadRequestObjectResult(new
            {
                error = new { message = "Your request is not valid!", validationErrors = errors }
            });
        }

        public void OnActionExecuted(ActionExecutedContext context) { }

        public void OnException(ExceptionContext context)
        {
            var status = context.Exception switch
            {
                EntityNotFoundException => 404,
                BusinessException => 403,
                _ => 0
            };
            // Other exceptions are left unhandled here, whereas ABP wraps every exception in the
            // same error body, with 500 for unknown ones.
            if (status == 0)
            {
                return;
            }
            var code = (context.Exception as BusinessException)?.Code;
            context.Result = new ObjectResult(new { error = new { code, message = context.Exception.Message } }) { StatusCode = status };
            context.ExceptionHandled = true;
        }
    }
}

namespace Volo.Abp.Domain.Entities
{
    public class EntityNotFoundException(Type entityType, object id)
        : Exception($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
    {
    }
}
