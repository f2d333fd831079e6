/*
 * The create DTO is the base for the others. The update DTO adds nothing, the read DTO adds the
 * Id, and the list query adds a free-text filter to paging and sorting.
 */
using System.ComponentModel.DataAnnotations;
using Ixtetor.Galralin.Application.Dtos;

namespace Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;

public class MyApiKeyCreateDto
{
    [Required]
    public string Name { get; set; }

    public bool Active { get; set; }

    public DateTime? ExpireAt { get; set; }

    [Required]
    [StringLength(128)]
    public string Key { get; set; }
}

public class MyApiKeyUpdateDto : MyApiKeyCreateDto;

public class MyApiKeyDto : MyApiKeyCreateDto
{
    public Guid Id { get; set; }
}

public class GetMyApiKeysInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
}
