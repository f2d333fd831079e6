/*
 * Runs the host in memory through WebApplicationFactory and checks three things over HTTP: the
 * sample page is served, the Excel export needs a token from the service, and the My Api Keys page
 * answers 403 when Permissions is set to the Create name only.
 */
using System.Net;
using Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;
using Ixtetor.Galralin.ApiKeyAuthorization.Permissions;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Tests;

public class HostTests(WebApplicationFactory<Program> factory) : IClassFixture<WebApplicationFactory<Program>>
{
    [Fact]
    public async Task Serves_the_module_sample_page()
    {
        var html = await factory.CreateClient().GetStringAsync("/ApiKeyAuthorization");
        Assert.Contains("<p>A sample page for the ApiKeyAuthorization module</p>", html);
    }

    [Fact]
    public async Task Serves_the_keys_as_excel_only_for_a_download_token_the_service_gave()
    {
        // The token comes from the host's own singleton service, so it sits in the same memory
        // cache that the controller's check reads.
        var token = (await factory.Services.GetRequiredService<IMyApiKeysAppService>().GetDownloadTokenAsync()).Token;
        var client = factory.CreateClient();
        // Only DownloadToken is sent, so FilterText is absent and every key is exported.
        var file = await client.GetAsync($"/api/api-key-authorization/my-api-keys/as-excel-file?DownloadToken={token}");
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", file.Content.Headers.ContentType?.MediaType);
        var refused = await client.GetAsync("/api/api-key-authorization/my-api-keys/as-excel-file?DownloadToken=wrong");
        Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
    }

    [Fact]
    public async Task Refuses_my_api_keys_to_a_user_without_its_permission()
    {
        // Overrides the host's Permissions setting, for this client only, with the Create
        // permission name.
        var client = factory.WithWebHostBuilder(host => host.UseSetting("Permissions", ApiKeyAuthorizationPermissions.MyApiKeys.Create)).CreateClient();
        Assert.Equal(HttpStatusCode.Forbidden, (await client.GetAsync("/ApiKeyAuthorization/MyApiKeys")).StatusCode);
    }
}
