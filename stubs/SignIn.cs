// Stand-in for sign-in: every request is one user holding the comma-separated Permissions setting.
using System.Security.Claims;
using System.Text.Encodings.Web;
using Ixtetor.Galralin.AspNetCore.Components;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Ixtetor.Galralin.Authentication;

public class StandInSignInHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "StandIn";

    private const string AllPermissions = "ApiKeyAuthorization.MyApiKeys,ApiKeyAuthorization.MyApiKeys.Create,ApiKeyAuthorization.MyApiKeys.Edit,ApiKeyAuthorization.MyApiKeys.Delete";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var claims = (configuration["Permissions"] ?? AllPermissions)
            .Split(',', StringSplitOptions.TrimEntries)
            .Select(permission => new Claim(PermissionPolicyProvider.ClaimType, permission));
        var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, SchemeName));
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, SchemeName)));
    }
}
