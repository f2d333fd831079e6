/*
 * Code-behind for a Blazor page that shows the current user's API keys in a paged, sortable data
 * grid and lets the user create, edit, delete and export them through IMyApiKeysAppService.
 * OnInitializedAsync loads no rows; it only sets breadcrumbs, toolbar buttons and permission
 * flags. Rows come from GetMyApiKeysAsync, called by the grid read handler, SearchAsync and after
 * every create, update or delete. That method writes the paging and sort state into the shared
 * Filter before each list call. Create and update validate first and pass exceptions to
 * HandleErrorAsync.
 */
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;
using Ixtetor.Galralin.ApiKeyAuthorization.Permissions;
using Ixtetor.Galralin.ApiKeyAuthorization.Shared;
using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.BlazoriseUI.Components;
using Ixtetor.Galralin.Http.Client;
using Ixtetor.Galralin.ObjectMapping;
using Microsoft.AspNetCore.Authorization;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Pages.ApiKeyAuthorization
{
    public partial class MyApiKeys
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IRemoteServiceConfigurationProvider RemoteServiceConfigurationProvider { get; set; }

        [Inject]
        private IUiMessageService UiMessageService { get; set; }

        [Inject]
        private IMyApiKeysAppService MyApiKeysAppService { get; set; }

        private IReadOnlyList<MyApiKeyDto> MyApiKeyList { get; set; }

        /// <summary>
        /// Items are appended in SetBreadcrumbItemsAsync, so running that method twice on one
        /// instance would duplicate the entry.
        /// </summary>
        protected List<BreadcrumbItem> BreadcrumbItems = new List<BreadcrumbItem>();
        protected PageToolbar Toolbar { get; } = new PageToolbar();
        private int TotalCount { get; set; }
        /// <summary>
        /// Fixed at the DTO default and used both as MaxResultCount and as the stride for
        /// SkipCount.
        /// </summary>
        private int PageSize { get; } = LimitedResultRequestDto.DefaultMaxResultCount;

        private int CurrentPage { get; set; } = 1;
        /// <summary>
        /// Comma-separated "Field" or "Field DESC" terms built from the grid columns; empty means
        /// no sort was requested.
        /// </summary>
        private string CurrentSorting { get; set; } = string.Empty;

        private bool CanCreateMyApiKey { get; set; }
        private bool CanEditMyApiKey { get; set; }
        private bool CanDeleteMyApiKey { get; set; }

        private MyApiKeyCreateDto NewMyApiKey { get; set; }
        private Validations NewMyApiKeyValidations { get; set; } = new();
        private MyApiKeyUpdateDto EditingMyApiKey { get; set; }
        private Guid EditingMyApiKeyId { get; set; }
        private Validations EditingMyApiKeyValidations { get; set; } = new();
        private Modal CreateMyApiKeyModal { get; set; } = new();
        private Modal EditMyApiKeyModal { get; set; } = new();
        /// <summary>
        /// One instance is shared by grid reads, search and the Excel export, which sends its
        /// FilterText so the file follows the current filter.
        /// </summary>
        private GetMyApiKeysInput Filter { get; set; }
        private DataGridEntityActionsColumn<MyApiKeyDto> EntityActionsColumn { get; set; } = new();

        protected string SelectedCreateTab = "myApiKey-create-tab";
        protected string SelectedEditTab = "myApiKey-edit-tab";

        public MyApiKeys()
        {
            NewMyApiKey = new MyApiKeyCreateDto();
            EditingMyApiKey = new MyApiKeyUpdateDto();
            // Property initializers run before this body, so PageSize and CurrentPage are set
            // here; page 1 gives SkipCount (1 - 1) * PageSize = 0.
            Filter = new GetMyApiKeysInput
            {
                MaxResultCount = PageSize,
                SkipCount = (CurrentPage - 1) * PageSize,
                Sorting = CurrentSorting
            };
            MyApiKeyList = new List<MyApiKeyDto>();
        }

        protected override async Task OnInitializedAsync()
        {
            await SetBreadcrumbItemsAsync();
            await SetToolbarItemsAsync();
            // The toolbar's create button carries its own requiredPolicyName, so it does not
            // depend on the flags set afterwards.
            await SetPermissionsAsync();
        }

        protected virtual ValueTask SetBreadcrumbItemsAsync()
        {
            BreadcrumbItems.Add(new BreadcrumbItem(L["Menu:MyApiKeys"]));
            return ValueTask.CompletedTask;
        }

        protected virtual ValueTask SetToolbarItemsAsync()
        {
            Toolbar.AddButton(L["ExportToExcel"],
                async () => await DownloadAsExcelAsync(),
                IconName.Download);

            Toolbar.AddButton(L["NewMyApiKey"],
                async () => await OpenCreateMyApiKeyModalAsync(),
                IconName.Add,
                requiredPolicyName: ApiKeyAuthorizationPermissions.MyApiKeys.Create);

            return ValueTask.CompletedTask;
        }

        private async Task SetPermissionsAsync()
        {
            // Checked once per page instance; a permission change is only seen when the page is
            // created again.
            CanCreateMyApiKey = await AuthorizationService.IsGrantedAsync(ApiKeyAuthorizationPermissions.MyApiKeys.Create);
            CanEditMyApiKey = await AuthorizationService.IsGrantedAsync(ApiKeyAuthorizationPermissions.MyApiKeys.Edit);
            CanDeleteMyApiKey = await AuthorizationService.IsGrantedAsync(ApiKeyAuthorizationPermissions.MyApiKeys.Delete);
        }

        private async Task GetMyApiKeysAsync()
        {
            // CurrentPage is one-based: if PageSize were 10, page 3 gives SkipCount (3 - 1) * 10 =
            // 20.
            Filter.MaxResultCount = PageSize;
            Filter.SkipCount = (CurrentPage - 1) * PageSize;
            Filter.Sorting = CurrentSorting;

            var result = await MyApiKeysAppService.GetListAsync(Filter);
            MyApiKeyList = result.Items;
            // The service total is narrowed to int for the grid.
            TotalCount = (int)result.TotalCount;
        }

        protected virtual async Task SearchAsync()
        {
            // Goes back to page 1 because a new filter can return fewer pages, and a stale page
            // would skip past every result.
            CurrentPage = 1;
            await GetMyApiKeysAsync();
            await InvokeAsync(StateHasChanged);
        }

        private async Task DownloadAsExcelAsync()
        {
            // A new download token is requested for each export.
            var token = (await MyApiKeysAppService.GetDownloadTokenAsync()).Token;
            // Falls back to the "Default" remote service when none is configured under the
            // module's name. If both are missing, the null-conditional base URL becomes empty and
            // the link is relative.
            var remoteService = await RemoteServiceConfigurationProvider.GetConfigurationOrDefaultOrNullAsync("ApiKeyAuthorization");
            if (remoteService is null)
            {
                remoteService = await RemoteServiceConfigurationProvider.GetConfigurationOrDefaultOrNullAsync("Default");
            }

            // forceLoad makes the browser send a real request instead of using client-side
            // routing, so the file response reaches it; a null FilterText is sent as an empty
            // value.
            NavigationManager.NavigateTo($"{remoteService?.BaseUrl?.EnsureEndsWith('/')}api/api-key-authorization/my-api-keys/as-excel-file" +
                $"?DownloadToken={token}&FilterText={Uri.EscapeDataString(Filter.FilterText ?? string.Empty)}", forceLoad: true);
        }


        private async Task OnDataGridReadAsync(DataGridReadDataEventArgs<MyApiKeyDto> e)
        {
            // Only sorted columns count. For example, ascending column A followed by descending
            // column B gives "A,B DESC".
            CurrentSorting = e.Columns
                .Where(c => c.SortDirection != Blazorise.SortDirection.None)
                .Select(c => c.Field + (c.SortDirection == Blazorise.SortDirection.Descending ? " DESC" : ""))
                .JoinAsString(",");
            // The grid page is taken as one-based, which matches the SkipCount formula.
            CurrentPage = e.Page;
            await GetMyApiKeysAsync();
            await InvokeAsync(StateHasChanged);
        }

        private async Task OpenCreateMyApiKeyModalAsync()
        {
            // A fresh DTO on each open drops input from an earlier attempt, with ExpireAt
            // defaulting to local now. ClearAll removes old validation messages.
            NewMyApiKey = new MyApiKeyCreateDto{ExpireAt = DateTime.Now};
            await NewMyApiKeyValidations.ClearAll();
            await CreateMyApiKeyModal.Show();
        }

        private async Task CloseCreateMyApiKeyModalAsync()
        {
            // Resetting on close leaves a clean DTO after both cancel and a successful create.
            NewMyApiKey = new MyApiKeyCreateDto{ExpireAt = DateTime.Now};
            await CreateMyApiKeyModal.Hide();
        }

        private async Task OpenEditMyApiKeyModalAsync(MyApiKeyDto input)
        {
            // Re-reads the key by id so editing starts from the server's values rather than the
            // grid row. The id is kept separately because UpdateAsync takes it apart from the DTO.
            var myApiKey = await MyApiKeysAppService.GetAsync(input.Id);

            EditingMyApiKeyId = myApiKey.Id;
            EditingMyApiKey = ObjectMapper.Map<MyApiKeyDto, MyApiKeyUpdateDto>(myApiKey);
            await EditingMyApiKeyValidations.ClearAll();
            await EditMyApiKeyModal.Show();
        }

        private async Task DeleteMyApiKeyAsync(MyApiKeyDto input)
        {
            await MyApiKeysAppService.DeleteAsync(input.Id);
            // CurrentPage is unchanged, so the same page is reloaded after the deletion.
            await GetMyApiKeysAsync();
        }

        private async Task CreateMyApiKeyAsync()
        {
            try
            {
                // On failed validation the modal stays open with the user's input intact.
                if (await NewMyApiKeyValidations.ValidateAll() == false)
                {
                    return;
                }

                // If CreateAsync throws, the reload and close are skipped and the modal keeps the
                // entered values.
                await MyApiKeysAppService.CreateAsync(NewMyApiKey);
                await GetMyApiKeysAsync();
                await CloseCreateMyApiKeyModalAsync();
            }
            catch (Exception ex)
            {
                await HandleErrorAsync(ex);
            }
        }

        private async Task CloseEditMyApiKeyModalAsync()
        {
            // EditingMyApiKey is left as is; the next open overwrites it.
            await EditMyApiKeyModal.Hide();
        }

        private async Task UpdateMyApiKeyAsync()
        {
            try
            {
                if (await EditingMyApiKeyValidations.ValidateAll() == false)
                {
                    return;
                }

                // As with create, a failing update keeps the modal open and skips the reload.
                await MyApiKeysAppService.UpdateAsync(EditingMyApiKeyId, EditingMyApiKey);
                await GetMyApiKeysAsync();
                await EditMyApiKeyModal.Hide();
            }
            catch (Exception ex)
            {
                await HandleErrorAsync(ex);
            }
        }

        private void OnSelectedCreateTabChanged(string name)
        {
            // Tracks the selected tab of the create modal; it is not reset when the modal reopens.
            SelectedCreateTab = name;
        }

        private void OnSelectedEditTabChanged(string name)
        {
            SelectedEditTab = name;
        }
    }
}
