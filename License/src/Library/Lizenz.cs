/*
 * Maps the licence JSON from the server's validate reply onto objects through the JsonPropertyName
 * attributes. Manager serializes these same objects into the registry and reads them back in its
 * constructor, so changing a JSON name also stops licences already stored from reading back the
 * same.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace License.Library
{
    /// <summary>
    /// A licence as the server's validation returns it; Manager keeps it in the registry in the
    /// same form.
    /// </summary>
    public class Lizenz
    {
        /// <summary>
        /// The initializers keep strings and nested objects non-null when the JSON leaves them out;
        /// a missing date stays DateTime.MinValue.
        /// </summary>
        [JsonPropertyName("license")] public string Key { get; set; } = string.Empty;

        [JsonPropertyName("license_type")] public LicenseType LicenseType { get; set; } = new LicenseType();

        [JsonPropertyName("runs_until")] public DateTime RunsUntil { get; set; }

        [JsonPropertyName("updates_until")] public DateTime UpdatesUntil { get; set; }

        [JsonPropertyName("software")] public Software Software { get; set; } = new Software();

        [JsonPropertyName("customer_name")] public string CustomerName { get; set; } = string.Empty;

        [JsonPropertyName("customer_email")] public string CustomerEmail { get; set; } = string.Empty;

        [JsonPropertyName("customer_id")] public int CustomerId { get; set; }

        /// <summary>
        /// ValidateIntegrity checks each feature against its server checksum.
        /// </summary>
        [JsonPropertyName("features")] public List<Feature> Features { get; set; } = new List<Feature>();
    }

    public class LicenseType
    {
        [JsonPropertyName("license_type_id")] public int LicenseTypeId { get; set; }

        [JsonPropertyName("name")] public string Name { get; set; } = string.Empty;

        [JsonPropertyName("time_limited")] public bool TimeLimited { get; set; }
    }

    public class Software
    {
        [JsonPropertyName("name")] public string Name { get; set; } = string.Empty;
    }
}
