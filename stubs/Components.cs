// Stand-in for the framework's component base and permissions, which are policies met by a Permission claim.
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.ObjectMapping;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Ixtetor.Galralin.AspNetCore.Components;

public abstract class GalralinComponentBase : ComponentBase
{
    protected Type LocalizationResource { get; set; }

    protected IStringLocalizer L => LocalizerFactory.Create(LocalizationResource);

    [Inject]
    private IStringLocalizerFactory LocalizerFactory { get; set; }

    [Inject]
    protected IObjectMapper ObjectMapper { get; set; }

    [Inject]
    protected GalralinAuthorizationService AuthorizationService { get; set; }

    [Inject]
    private IUiMessageService Message { get; set; }

    protected Task HandleErrorAsync(Exception exception) => Message.Error(exception.Message);
}

public class GalralinAuthorizationService(IAuthorizationService authorizationService, AuthenticationStateProvider authenticationStateProvider)
{
    public async Task<bool> IsGrantedAsync(string policyName)
    {
        var user = (await authenticationStateProvider.GetAuthenticationStateAsync()).User;
        return (await authorizationService.AuthorizeAsync(user, policyName)).Succeeded;
    }
}

public class PermissionPolicyProvider(IOptions<AuthorizationOptions> options) : DefaultAuthorizationPolicyProvider(options)
{
    public const string ClaimType = "Permission";

    public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName)
    {
        return await base.GetPolicyAsync(policyName) ?? new AuthorizationPolicyBuilder().RequireClaim(ClaimType, policyName).Build();
    }
}
