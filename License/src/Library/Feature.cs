using System.IO;
using System.Text.Json.Serialization;

namespace License.Library
{
    public class Feature
    {
        [JsonPropertyName("feature_id")] public int FeatureId { get; set; }

        [JsonPropertyName("name")] public string Name { get; set; } = string.Empty;

        [JsonPropertyName("amount")] public int Amount { get; set; }

        /// <summary>
        /// The server's hash of FeatureId, Name and Amount.
        /// </summary>
        [JsonPropertyName("checksum")] public string Checksum { get; set; } = string.Empty;

        /// <summary>
        /// Throws when the values no longer match the server's checksum, as after the stored
        /// licence was altered.
        /// </summary>
        public void ValidateIntegrity()
        {
            if (SystemInfo.Hash($"{FeatureId}|{Name}|{Amount}") != Checksum.ToUpperInvariant())
            {
                throw new InvalidDataException($"Das Feature {Name} passt nicht zu seiner Prüfsumme.");
            }
        }
    }
}
