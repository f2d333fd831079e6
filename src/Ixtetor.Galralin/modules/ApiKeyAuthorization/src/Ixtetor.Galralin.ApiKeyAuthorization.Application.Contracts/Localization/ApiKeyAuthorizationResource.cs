/*
 * Declares an empty class with no members, so only its type can matter.
 */
namespace Ixtetor.Galralin.ApiKeyAuthorization.Localization;

public class ApiKeyAuthorizationResource;
