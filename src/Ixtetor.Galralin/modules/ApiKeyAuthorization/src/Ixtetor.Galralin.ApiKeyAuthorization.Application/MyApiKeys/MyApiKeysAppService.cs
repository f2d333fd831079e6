/*
 * Keeps API keys in a dictionary keyed by Id and serves them as pages, as single items and as an
 * Excel file. Listing and export share Filter, which matches the filter text case-insensitively
 * against the name or the key. Create and update share Save, which stores a new DTO built from the
 * input under the Id. An unknown Id raises KeyNotFoundException. Export needs a token that
 * GetDownloadTokenAsync put in the memory cache for 30 minutes, and using the token does not
 * remove it.
 */
using System.Collections.Concurrent;
using System.Linq.Dynamic.Core;
using Ixtetor.Galralin.ApiKeyAuthorization.Shared;
using Ixtetor.Galralin.Application.Dtos;
using Microsoft.Extensions.Caching.Memory;
using MiniExcelLibs;

namespace Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;

public class MyApiKeysAppService(IMemoryCache downloadTokenCache) : IMyApiKeysAppService
{
    private readonly ConcurrentDictionary<Guid, MyApiKeyDto> myApiKeys = new();

    public Task<PagedResultDto<MyApiKeyDto>> GetListAsync(GetMyApiKeysInput input)
    {
        var query = Filter(input.FilterText);
        // Sorting is a Dynamic LINQ string such as "Name desc", and an empty value sorts by Name
        // ascending. TotalCount counts the filtered set before paging, so 12 matches with
        // SkipCount 10 give 2 items and a TotalCount of 12.
        var items = query.OrderBy(string.IsNullOrEmpty(input.Sorting) ? nameof(MyApiKeyDto.Name) : input.Sorting)
            .Skip(input.SkipCount)
            .Take(input.MaxResultCount)
            .ToList();
        return Task.FromResult(new PagedResultDto<MyApiKeyDto>(query.Count(), items));
    }

    public Task<MyApiKeyDto> GetAsync(Guid id) => Task.FromResult(myApiKeys.TryGetValue(id, out var myApiKey) ? myApiKey : throw NotFound(id));

    public Task<MyApiKeyDto> CreateAsync(MyApiKeyCreateDto input) => Task.FromResult(Save(Guid.NewGuid(), input));

    public Task<MyApiKeyDto> UpdateAsync(Guid id, MyApiKeyUpdateDto input) => Task.FromResult(myApiKeys.ContainsKey(id) ? Save(id, input) : throw NotFound(id));

    public Task DeleteAsync(Guid id) => myApiKeys.TryRemove(id, out _) ? Task.CompletedTask : throw NotFound(id);

    public Task<DownloadTokenResultDto> GetDownloadTokenAsync()
    {
        var token = Guid.NewGuid().ToString("N");
        downloadTokenCache.Set(token, true, TimeSpan.FromMinutes(30));
        return Task.FromResult(new DownloadTokenResultDto { Token = token });
    }

    public Task<byte[]> GetListAsExcelFileAsync(string downloadToken, string filterText)
    {
        if (downloadToken == null || !downloadTokenCache.TryGetValue(downloadToken, out _))
        {
            throw new UnauthorizedAccessException("The download token is missing, unknown or expired.");
        }

        using var stream = new MemoryStream();
        // The anonymous type makes the sheet's columns Name, Active, ExpireAt and Key, leaving out
        // the Id.
        stream.SaveAs(Filter(filterText).Select(k => new { k.Name, k.Active, k.ExpireAt, k.Key }));
        return Task.FromResult(stream.ToArray());
    }

    private IQueryable<MyApiKeyDto> Filter(string filterText) => myApiKeys.Values.AsQueryable().Where(k => string.IsNullOrEmpty(filterText)
        || k.Name.Contains(filterText, StringComparison.OrdinalIgnoreCase)
        || k.Key.Contains(filterText, StringComparison.OrdinalIgnoreCase));

    private MyApiKeyDto Save(Guid id, MyApiKeyCreateDto input) =>
        myApiKeys[id] = new MyApiKeyDto { Id = id, Name = input.Name, Active = input.Active, ExpireAt = input.ExpireAt, Key = input.Key };

    private static KeyNotFoundException NotFound(Guid id) => new($"There is no API key with the id {id}.");
}
