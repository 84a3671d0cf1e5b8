using System.Text.Json.Serialization;

namespace License.Requests
{
    public enum RegisterType
    {
        DEMO
    }

    /// <summary>
    /// Asks the server for a licence of the given RegisterType for a new customer.
    /// </summary>
    public class RegisterRequest : BaseRequest
    {
        [JsonPropertyName("customer_name")] public string CustomerName { get; set; } = string.Empty;

        [JsonPropertyName("customer_email")] public string CustomerEmail { get; set; } = string.Empty;

        [JsonPropertyName("register_type")] public RegisterType RegisterType { get; set; }
    }
}
