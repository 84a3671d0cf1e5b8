using System;
using System.Text.Json.Serialization;

namespace License.Requests
{
    /// <summary>
    /// The fields that every request to the licence server carries.
    /// </summary>
    public class BaseRequest
    {
        [JsonPropertyName("software_id")] public int SoftwareId { get; set; }

        [JsonPropertyName("hardware_id")] public string HardwareId { get; set; } = string.Empty;

        [JsonPropertyName("version")] public Version Version { get; set; }
    }
}
