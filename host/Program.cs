/*
 * Starts the web API: registers and initializes the module tree, then adds authentication before
 * authorization and maps controllers.
 */
using QuaviNia.XTime.Store;
using Volo.Abp;

var builder = WebApplication.CreateBuilder(args);
var application = await builder.Services.AddApplicationAsync<StoreHttpApiHostModule>();
var app = builder.Build();
await application.InitializeAsync(app.Services);
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
await app.RunAsync();

public partial class Program;
