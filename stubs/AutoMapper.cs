// Stand-in for the framework's AutoMapper integration behind IObjectMapper.
using AutoMapper;
using AutoMapper.Internal;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.ObjectMapping;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Ixtetor.Galralin.AutoMapper;

public class GalralinAutoMapperModule : GalralinModule;

public class GalralinAutoMapperOptions
{
    internal List<(Type Profile, bool Validate)> Profiles { get; } = [];

    public void AddProfile<TProfile>(bool validate = false) where TProfile : Profile => Profiles.Add((typeof(TProfile), validate));
}

public class AutoMapperObjectMapper : IObjectMapper
{
    private readonly IMapper mapper;

    public AutoMapperObjectMapper(IOptions<GalralinAutoMapperOptions> options)
    {
        var configuration = new MapperConfiguration(c => options.Value.Profiles.ForEach(p => c.AddProfile(p.Profile)));
        foreach (var (profile, _) in options.Value.Profiles.Where(p => p.Validate))
        {
            configuration.Internal().AssertConfigurationIsValid(profile.FullName);
        }

        mapper = configuration.CreateMapper();
    }

    public TDestination Map<TSource, TDestination>(TSource source) => mapper.Map<TSource, TDestination>(source);
}

public static class GalralinAutoMapperServiceCollectionExtensions
{
    public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
    {
        services.TryAddSingleton<IObjectMapper, AutoMapperObjectMapper>();
        return services;
    }
}
