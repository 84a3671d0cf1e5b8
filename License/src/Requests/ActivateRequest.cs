/*
 * Adds the customer's activation name and licence key to BaseRequest's fields; Manager sends it
 * for activation and deactivation.
 */
using System.Text.Json.Serialization;

namespace License.Requests
{
    public class ActivateRequest : BaseRequest
    {
        [JsonPropertyName("customer_activation_name")] public string CustomerActivationName { get; set; } = string.Empty;

        /// <summary>
        /// The licence key.
        /// </summary>
        [JsonPropertyName("license")] public string License { get; set; } = string.Empty;
    }
}
