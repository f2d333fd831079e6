/*
 * The contract for paging, reading, creating, updating and deleting API keys, and for an Excel
 * export that the shown implementation gives only for a token that GetDownloadTokenAsync handed
 * out.
 */
using Ixtetor.Galralin.ApiKeyAuthorization.Shared;
using Ixtetor.Galralin.Application.Dtos;

namespace Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;

public interface IMyApiKeysAppService
{
    Task<PagedResultDto<MyApiKeyDto>> GetListAsync(GetMyApiKeysInput input);

    Task<MyApiKeyDto> GetAsync(Guid id);

    Task<MyApiKeyDto> CreateAsync(MyApiKeyCreateDto input);

    Task<MyApiKeyDto> UpdateAsync(Guid id, MyApiKeyUpdateDto input);

    Task DeleteAsync(Guid id);

    Task<DownloadTokenResultDto> GetDownloadTokenAsync();

    Task<byte[]> GetListAsExcelFileAsync(string downloadToken, string filterText);
}
