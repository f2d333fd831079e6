/*
 * Abstract base for this module's Blazor components whose constructor sets LocalizationResource to
 * ApiKeyAuthorizationResource for every derived component.
 */
using Ixtetor.Galralin.ApiKeyAuthorization.Localization;
using Ixtetor.Galralin.AspNetCore.Components;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Blazor;

public abstract class ApiKeyAuthorizationComponentBase : GalralinComponentBase
{
    protected ApiKeyAuthorizationComponentBase()
    {
        LocalizationResource = typeof(ApiKeyAuthorizationResource);
    }
}
