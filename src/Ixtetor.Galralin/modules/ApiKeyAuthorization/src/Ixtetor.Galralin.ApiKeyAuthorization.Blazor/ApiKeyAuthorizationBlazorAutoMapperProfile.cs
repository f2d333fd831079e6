/*
 * Defines the AutoMapper map that fills a MyApiKeyUpdateDto from the same-named properties of a
 * MyApiKeyDto.
 */
using AutoMapper;
using Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Blazor;

public class ApiKeyAuthorizationBlazorAutoMapperProfile : Profile
{
    public ApiKeyAuthorizationBlazorAutoMapperProfile()
    {
        CreateMap<MyApiKeyDto, MyApiKeyUpdateDto>();
    }
}
