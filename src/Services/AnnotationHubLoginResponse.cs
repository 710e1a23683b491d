/*
 * Holds the hub's login reply: status, author, an access token and its expiry, the expiry kept as
 * raw text rather than parsed as a date.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WOMapper.Services
{
    public sealed partial class AnnotationHubLoginResponse
    {
        [JsonPropertyName("status")]
        public string Status { get; set; } = string.Empty;

        [JsonPropertyName("author")]
        public string Author { get; set; } = string.Empty;

        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; } = string.Empty;

        [JsonPropertyName("expires_at")]
        public string ExpiresAt { get; set; } = string.Empty;

        /// <summary>
        /// Blank input or a JSON null literal gives an instance with every field empty instead of
        /// null; malformed JSON still throws from the deserializer.
        /// </summary>
        public static AnnotationHubLoginResponse FromJson(string? json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return new AnnotationHubLoginResponse();
            }

            return JsonSerializer.Deserialize<AnnotationHubLoginResponse>(json) ?? new AnnotationHubLoginResponse();
        }
    }
}
