// Stand-in for the framework's message service: the browser's confirm and alert.
using Microsoft.JSInterop;

namespace Ixtetor.Galralin.AspNetCore.Components.Messages;

public interface IUiMessageService
{
    Task<bool> Confirm(string message);

    Task Error(string message);
}

public class JsUiMessageService(IJSRuntime jsRuntime) : IUiMessageService
{
    public async Task<bool> Confirm(string message) => await jsRuntime.InvokeAsync<bool>("confirm", message);

    public async Task Error(string message) => await jsRuntime.InvokeVoidAsync("alert", message);
}
