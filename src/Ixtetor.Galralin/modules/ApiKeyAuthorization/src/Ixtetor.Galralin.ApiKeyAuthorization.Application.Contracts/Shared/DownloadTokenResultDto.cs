/*
 * Carries the token that an Excel export request must present.
 */
namespace Ixtetor.Galralin.ApiKeyAuthorization.Shared;

public class DownloadTokenResultDto
{
    public string Token { get; set; }
}
