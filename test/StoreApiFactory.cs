/*
 * Hosts the store API in-process and gives tests signed-in HTTP clients. The constructor points
 * the database at a new temporary SQLite file. Every sign-in helper funnels into SignInAsync,
 * which posts a form to the token endpoint, asserts 200 and puts the returned access token on a
 * fresh client as a bearer header. NewShopAsync registers a store manager, signs them in and
 * creates their shop. The "api" collection gives all test classes one factory. HttpExtensions
 * supplies the status-checked JSON send that every test uses.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace QuaviNia.XTime.Store.Tests;

/// <summary>
/// One host for the whole run, on a temporary SQLite file.
/// </summary>
public class StoreApiFactory : WebApplicationFactory<Program>
{
    public StoreApiFactory()
    {
        // The double underscore maps to the ConnectionStrings:Default configuration key. It is set
        // in the constructor so it is in place before the host is built, which happens on the
        // first CreateClient. The Guid keeps each run's file separate.
        Environment.SetEnvironmentVariable("ConnectionStrings__Default",
            $"Data Source={Path.Combine(Path.GetTempPath(), $"store-test-{Guid.NewGuid():N}.db")}");
    }

    public async Task<HttpResponseMessage> RequestTokenAsync(Dictionary<string, string> form)
    {
        // Returns the raw response without checking its status, so a caller can inspect a refused
        // grant itself.
        return await CreateClient().PostAsync("/connect/token", new FormUrlEncodedContent(form));
    }

    public async Task<HttpClient> SignInAsync(Dictionary<string, string> form)
    {
        var response = await RequestTokenAsync(form);
        Assert.Equal(200, (int)response.StatusCode);
        var client = CreateClient();
        client.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", (await response.JsonAsync()).GetProperty("access_token").GetString());
        return client;
    }

    public Task<HttpClient> PasswordSignInAsync(string userName, string password)
    {
        return SignInAsync(new() { ["grant_type"] = "password", ["username"] = userName, ["password"] = password });
    }

    public Task<HttpClient> AdminAsync() => PasswordSignInAsync("admin", "1q2w3E*");

    /// <summary>
    /// A customer signed in through the WeChat grant with a new login code.
    /// </summary>
    public Task<HttpClient> CustomerAsync(Guid? storeId = null)
    {
        // A new random code and clientId on every call make each call a distinct customer. A
        // missing storeId is sent as an empty string.
        return SignInAsync(new()
        {
            ["grant_type"] = "WeChatMiniProgramStoreGrantType", ["code"] = Guid.NewGuid().ToString("N"),
            ["clientId"] = Guid.NewGuid().ToString(), ["storeId"] = storeId?.ToString() ?? ""
        });
    }

    /// <summary>
    /// A new store manager, registered and signed in, with a shop of their own.
    /// </summary>
    public async Task<(HttpClient Client, Guid StoreId)> NewShopAsync()
    {
        // The random suffix keeps user names unique in the shared database.
        var userName = "manager" + Guid.NewGuid().ToString("N")[..8];
        await CreateClient().SendAsync("POST", "api/store/store/account/register-store-manager",
            new { userName, password = "1q2w3E*", name = userName });
        var client = await PasswordSignInAsync(userName, "1q2w3E*");
        var store = await client.SendAsync("POST", "api/store/store/stores", new { name = userName + "'s shop" });
        return (client, store.GetProperty("id").GetGuid());
    }
}

/// <summary>
/// Test classes marked [Collection("api")] share one StoreApiFactory instance and are not run in
/// parallel with each other.
/// </summary>
[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<StoreApiFactory>;

public static class HttpExtensions
{
    public static async Task<JsonElement> JsonAsync(this HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        // An empty body yields a default JsonElement with ValueKind Undefined. Reading a property
        // from it throws.
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    /// <summary>
    /// Sends a request and asserts the status code; the answer's JSON, if any, is returned.
    /// </summary>
    public static async Task<JsonElement> SendAsync(this HttpClient client, string method, string url, object body = null, int status = 200)
    {
        var request = new HttpRequestMessage(new HttpMethod(method), url);
        if (body != null)
        {
            request.Content = JsonContent.Create(body);
        }
        var response = await client.SendAsync(request);
        var json = await response.JsonAsync();
        // On failure, the message shows the method, URL, actual code and body.
        Assert.True(status == (int)response.StatusCode, $"{method} {url}: {(int)response.StatusCode} {json}");
        return json;
    }
}
