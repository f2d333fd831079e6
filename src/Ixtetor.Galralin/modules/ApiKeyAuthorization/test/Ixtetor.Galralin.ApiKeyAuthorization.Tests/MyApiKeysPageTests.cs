/*
 * Drives the My Api Keys page in bUnit against the module's in-memory service. It covers paging,
 * sorting and searching, create with validation, edit, confirmed delete, Excel export, error
 * display, and hiding buttons without permissions. Keys are seeded through the service before
 * rendering, and helpers read rows, buttons and form visibility from the markup.
 */
using System.Web;
using AngleSharp.Dom;
using Bunit;
using Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;
using Ixtetor.Galralin.ApiKeyAuthorization.Permissions;
using Ixtetor.Galralin.Modularity;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using MyApiKeysPage = Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Pages.ApiKeyAuthorization.MyApiKeys;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Tests;

public class MyApiKeysPageTests : BunitContext
{
    private readonly IMyApiKeysAppService myApiKeysAppService;
    private IRenderedComponent<MyApiKeysPage> page;

    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own provider with an empty
    /// key store and all four permissions.
    /// </summary>
    public MyApiKeysPageTests()
    {
        ModuleTestContext.Start(this, ApiKeyAuthorizationPermissions.MyApiKeys.Default, ApiKeyAuthorizationPermissions.MyApiKeys.Create,
            ApiKeyAuthorizationPermissions.MyApiKeys.Edit, ApiKeyAuthorizationPermissions.MyApiKeys.Delete);
        myApiKeysAppService = Services.GetRequiredService<IMyApiKeysAppService>();
    }

    [Fact]
    public async Task Lists_the_keys_by_page_sorted_and_searched()
    {
        // Two-digit names make text order match number order. The first page shows 10 keys,
        // leaving Key 11 and Key 12 for page 2.
        for (var i = 1; i <= 12; i++)
        {
            await CreateAsync($"Key {i:00}", $"secret-{i:00}");
        }

        page = Render<MyApiKeysPage>();
        Assert.Equal(10, Names().Length);
        Button("2").Click();
        Assert.Equal(["Key 11", "Key 12"], Names());
        // After two clicks the order is descending by name and the page stays on 2. Keys 12 down
        // to 03 fill page one, leaving Key 02 and Key 01.
        page.FindAll("th")[1].Click();
        page.FindAll("th")[1].Click();
        Assert.Equal(["Key 02", "Key 01"], Names());
        // The search matches keys as well as names, ignoring case, so "SECRET-1" hits secret-10,
        // 11 and 12. These stay in descending order, and the list shows them even though it was on
        // page 2, so the search does not keep skipping the first 10 rows.
        page.Find("#MyApiKeySearchForm input").Input("SECRET-1");
        Button("Search").Click();
        Assert.Equal(["Key 12", "Key 11", "Key 10"], Names());
    }

    [Fact]
    public void Creates_a_key_once_its_name_and_key_are_given()
    {
        page = Render<MyApiKeysPage>();
        Button("New API key").Click();
        page.Find("button[form=CreateMyApiKeyForm]").Click();
        Assert.Contains("The Name field is required.", page.Find("#CreateMyApiKeyForm").TextContent);
        // An empty submit fails validation on Name, and the create form must stay open.
        Assert.True(IsOpen("CreateMyApiKeyForm"));

        page.FindAll("#CreateMyApiKeyForm input")[0].Input("Reader");
        // Index 3, the fourth input of the form, is taken as the key field.
        page.FindAll("#CreateMyApiKeyForm input")[3].Input("secret");
        page.Find("button[form=CreateMyApiKeyForm]").Click();
        Assert.Equal(["Reader"], Names());
        Assert.False(IsOpen("CreateMyApiKeyForm"));
    }

    [Fact]
    public async Task Edits_a_key_from_its_stored_values()
    {
        var myApiKey = await CreateAsync("Reader", "secret");
        page = Render<MyApiKeysPage>();
        Button("Edit").Click();
        Assert.Equal("Reader", page.Find("#EditMyApiKeyForm input").GetAttribute("value"));

        page.Find("#EditMyApiKeyForm input").Input("Writer");
        page.Find("button[form=EditMyApiKeyForm]").Click();
        // Checks the service as well as the table, so the edit must have reached the store.
        Assert.Equal("Writer", (await myApiKeysAppService.GetAsync(myApiKey.Id)).Name);
        Assert.Equal(["Writer"], Names());
    }

    [Fact]
    public async Task Deletes_a_key_once_confirmed()
    {
        await CreateAsync("Reader", "secret");
        // The page must ask through JS confirm with exactly this text; the other JS calls stay
        // loose.
        JSInterop.Setup<bool>("confirm", "Are you sure you want to delete this API key?").SetResult(true);
        page = Render<MyApiKeysPage>();
        Button("Delete").Click();
        Assert.Empty(Names());
    }

    [Fact]
    public async Task Exports_the_searched_keys_with_a_download_token()
    {
        await CreateAsync("Reader", "secret-1");
        await CreateAsync("Writer", "secret-2");
        page = Render<MyApiKeysPage>();
        page.Find("#MyApiKeySearchForm input").Input("writer");
        // Export navigates to the controller address with the token and filter in the query. The
        // test reads them back from NavigationManager and calls the service with them, as the
        // controller would.
        Button("Export to Excel").Click();

        var address = new Uri(Services.GetRequiredService<NavigationManager>().Uri);
        Assert.Equal("/api/api-key-authorization/my-api-keys/as-excel-file", address.AbsolutePath);
        var query = HttpUtility.ParseQueryString(address.Query);
        Assert.Equal("writer", query["FilterText"]);
        var file = await myApiKeysAppService.GetListAsExcelFileAsync(query["DownloadToken"], query["FilterText"]);
        // Only Writer matches "writer", so the sheet holds a header row and one data row.
        var row = Assert.Single(MiniExcelLibs.MiniExcel.Query(new MemoryStream(file), true).Cast<IDictionary<string, object>>());
        Assert.Equal("Writer", row["Name"]);
    }

    [Fact]
    public async Task Shows_the_error_of_a_failed_update()
    {
        var myApiKey = await CreateAsync("Reader", "secret");
        page = Render<MyApiKeysPage>();
        Button("Edit").Click();
        // Deleting the key behind the page makes the save fail. The page then shows the service's
        // KeyNotFoundException text through JS alert and keeps the form open.
        await myApiKeysAppService.DeleteAsync(myApiKey.Id);
        page.Find("button[form=EditMyApiKeyForm]").Click();
        Assert.Equal($"There is no API key with the id {myApiKey.Id}.", JSInterop.VerifyInvoke("alert").Arguments[0]);
        Assert.True(IsOpen("EditMyApiKeyForm"));
    }

    [Fact]
    public async Task Hides_create_edit_and_delete_from_a_user_without_their_permissions()
    {
        // A separate context granted only Default, so the page may list and export but not create,
        // edit or delete.
        using var context = ModuleTestContext.Start(new BunitContext(), ApiKeyAuthorizationPermissions.MyApiKeys.Default);
        await context.Services.GetRequiredService<IMyApiKeysAppService>().CreateAsync(new MyApiKeyCreateDto { Name = "Reader", Key = "secret" });
        page = context.Render<MyApiKeysPage>();
        Assert.Equal(["Reader"], Names());
        var buttons = page.FindAll("button").Select(button => button.TextContent.Trim()).ToList();
        Assert.Contains("⤓ Export to Excel", buttons);
        Assert.False(buttons.Exists(text => text is "+ New API key" or "Edit" or "Delete"));
    }

    private Task<MyApiKeyDto> CreateAsync(string name, string key) => myApiKeysAppService.CreateAsync(new MyApiKeyCreateDto { Name = name, Key = key });

    private string[] Names() => page.FindAll("tbody tr").Select(row => row.Children[1].TextContent).ToArray();

    /// <summary>
    /// Matches on the end of the text, because a button's text may begin with an icon character, as
    /// in "+ New API key".
    /// </summary>
    private IElement Button(string text) => page.FindAll("button").First(button => button.TextContent.EndsWith(text));

    /// <summary>
    /// A form counts as open when the element two levels above it carries no hidden attribute.
    /// </summary>
    private bool IsOpen(string formId) => !page.Find($"#{formId}").ParentElement.ParentElement.HasAttribute("hidden");
}

// Starts the module as the example host does.
internal static class ModuleTestContext
{
    /// <summary>
    /// Adds the host module, an empty configuration, loose JS interop and an authorized user
    /// holding exactly the given policies. It must run before anything renders, because bUnit no
    /// longer accepts new services after that.
    /// </summary>
    public static BunitContext Start(BunitContext context, params string[] grantedPolicies)
    {
        context.Services.AddModule<ApiKeyAuthorizationHostModule>();
        context.Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.AddAuthorization().SetAuthorized("admin").SetPolicies(grantedPolicies);
        return context;
    }
}
