using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using License.Requests;
using License.Responses;

namespace License.Library;

/// <summary>
/// Posts requests as JSON to paths below the server's address and reads the replies.
/// </summary>
public class APIClient
{
    private static readonly HttpClient Http = new();
    private readonly Uri _address;

    /// <param name="address">The server's address, handed in by the host program, e.g. "http://host:port/".</param>
    public APIClient(string address)
    {
        _address = new Uri(address);
    }

    public static Version GetVersion() => typeof(APIClient).Assembly.GetName().Version;

    /// <summary>
    /// A reply that is no success throws an HttpRequestException with the server's message.
    /// </summary>
    public async Task<T> PostAsync<T>(string path, BaseRequest request)
    {
        var json = JsonSerializer.Serialize(request, request.GetType());
        using var response = await Http.PostAsync(new Uri(_address, path), new StringContent(json, Encoding.UTF8, "application/json"));
        var body = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode)
        {
            throw new HttpRequestException(JsonSerializer.Deserialize<ApiResponse>(body).Message);
        }
        return JsonSerializer.Deserialize<T>(body);
    }
}
