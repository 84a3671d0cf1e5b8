using System.Text.Json.Serialization;

namespace License.Responses
{
    /// <summary>
    /// What every reply of the server carries; on a refusal, "message" says why.
    /// </summary>
    public class ApiResponse
    {
        [JsonPropertyName("message")] public string Message { get; set; } = string.Empty;
    }
}
