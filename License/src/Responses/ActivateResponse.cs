/*
 * Holds an activation reply read by System.Text.Json, adding license limits, validity dates,
 * software ids and names to the ApiResponse fields.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace License.Responses
{
    public class ActivateResponse : ApiResponse
    {
        [JsonPropertyName("license_type_id")] public int LicenseTypeId { get; set; }

        /// <summary>
        /// Starts as the local time at construction, so it keeps that value when the JSON has no
        /// runs_until.
        /// </summary>
        [JsonPropertyName("runs_until")] public DateTime RunsUntil { get; set; } = DateTime.Now;

        /// <summary>
        /// Same default as RunsUntil.
        /// </summary>
        [JsonPropertyName("updates_until")] public DateTime UpdatesUntil { get; set; } = DateTime.Now;

        [JsonPropertyName("software_ids")] public List<int> SoftwareIds { get; set; } = new List<int>();

        /// <summary>
        /// Stays 1 when max_activations is missing from the JSON.
        /// </summary>
        [JsonPropertyName("max_activations")] public int MaxActivations { get; set; } = 1;

        [JsonPropertyName("customer_activation_name")] public string CustomerActivationName { get; set; } = string.Empty;

        [JsonPropertyName("software_name")] public string SoftwareName { get; set; } = string.Empty;
    }
}
