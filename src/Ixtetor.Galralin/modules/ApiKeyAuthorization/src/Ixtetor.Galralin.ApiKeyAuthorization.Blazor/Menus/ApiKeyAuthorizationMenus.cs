/*
 * Menu item names; MyApiKeys builds on Prefix, giving "ApiKeyAuthorization.MyApiKeys".
 */
namespace Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Menus;
public class ApiKeyAuthorizationMenus
{
    public const string Prefix = "ApiKeyAuthorization";
    public const string MyApiKeys = Prefix + ".MyApiKeys";
}
