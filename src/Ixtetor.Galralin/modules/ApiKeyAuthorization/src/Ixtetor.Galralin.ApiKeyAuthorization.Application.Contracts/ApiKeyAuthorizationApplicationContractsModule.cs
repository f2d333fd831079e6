/*
 * An empty module that the application module names in its DependsOn.
 */
using Ixtetor.Galralin.Modularity;

namespace Ixtetor.Galralin.ApiKeyAuthorization;

public class ApiKeyAuthorizationApplicationContractsModule : GalralinModule;
