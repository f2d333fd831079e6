/*
 * Serves the Excel export over GET, with both arguments taken from the query string. A download
 * token the service refuses becomes a 403 response rather than an unhandled exception.
 */
using Microsoft.AspNetCore.Mvc;

namespace Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;

[Route("api/api-key-authorization/my-api-keys")]
public class MyApiKeysController(IMyApiKeysAppService myApiKeysAppService) : ControllerBase
{
    [HttpGet("as-excel-file")]
    public async Task<IActionResult> GetListAsExcelFileAsync(string downloadToken, string filterText)
    {
        try
        {
            var file = await myApiKeysAppService.GetListAsExcelFileAsync(downloadToken, filterText);
            return File(file, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "MyApiKeys.xlsx");
        }
        catch (UnauthorizedAccessException)
        {
            return StatusCode(403);
        }
    }
}
