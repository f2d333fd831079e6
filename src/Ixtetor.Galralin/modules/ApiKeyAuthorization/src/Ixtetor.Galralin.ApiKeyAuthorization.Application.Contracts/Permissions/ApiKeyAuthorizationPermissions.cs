/*
 * Permission names for API keys. Create, Edit and Delete extend Default, so Create is
 * "ApiKeyAuthorization.MyApiKeys.Create".
 */
namespace Ixtetor.Galralin.ApiKeyAuthorization.Permissions;

public static class ApiKeyAuthorizationPermissions
{
    public static class MyApiKeys
    {
        public const string Default = "ApiKeyAuthorization.MyApiKeys";
        public const string Create = Default + ".Create";
        public const string Edit = Default + ".Edit";
        public const string Delete = Default + ".Delete";
    }
}
