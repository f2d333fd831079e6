// Stand-in for the framework's remote service settings: RemoteServices:<name>:BaseUrl.
using Microsoft.Extensions.Configuration;

namespace Ixtetor.Galralin.Http.Client;

public record RemoteServiceConfiguration(string BaseUrl);

public interface IRemoteServiceConfigurationProvider
{
    Task<RemoteServiceConfiguration> GetConfigurationOrDefaultOrNullAsync(string name);
}

public class RemoteServiceConfigurationProvider(IConfiguration configuration) : IRemoteServiceConfigurationProvider
{
    public Task<RemoteServiceConfiguration> GetConfigurationOrDefaultOrNullAsync(string name)
    {
        var baseUrl = configuration[$"RemoteServices:{name}:BaseUrl"];
        return Task.FromResult(baseUrl == null ? null : new RemoteServiceConfiguration(baseUrl));
    }
}
